/*
 * Edits two lists of component file names, one for the device and one for the desktop, kept in the
 * static alDevice and alDesktop lists. The constructor that takes the main form fills the list
 * boxes from those lists. Each add button lets the user pick a DLL or text code file, copies it
 * into CRunner.b4pDir when needed, and lists its bare name in one or both boxes. Changes stay in
 * the list boxes until closing, and only a Yes answer writes them back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

namespace Dbasic
{
    public class frmInclude : Form
    {
        private MainMenu mainMenu1;
        private Form1 form1;
        private Button btnAddDLLDesktop;
        private Button btnAddDLLBoth;
        private Button btnAddDLLDevice;
        private Button btnAddCodeBoth;
        private Label label3;
        private Button btnAddCodeDesktop;
        private Button btnAddCodeDevice;
        private Button btnRemoveDesktop;
        private Button btnRemoveDevice;
        private Label label2;
        private Label label1;
        private ListBox lstDesktop;
        private ListBox lstDevice;
        /// <summary>
        /// Static, so the lists outlive each dialog instance; the dialog itself only ever writes
        /// bare file names into them.
        /// </summary>
        public static ArrayList alDesktop = new ArrayList();
        public static ArrayList alDevice = new ArrayList();
        private OpenFileDialog open1;
        /// <summary>
        /// Leaves form1 null and the list boxes empty, so answering Yes on close would clear both
        /// static lists.
        /// </summary>
        public frmInclude()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.btnAddDLLDesktop = new System.Windows.Forms.Button();
            this.btnAddDLLBoth = new System.Windows.Forms.Button();
            this.btnAddDLLDevice = new System.Windows.Forms.Button();
            this.btnAddCodeBoth = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnAddCodeDesktop = new System.Windows.Forms.Button();
            this.btnAddCodeDevice = new System.Windows.Forms.Button();
            this.btnRemoveDesktop = new System.Windows.Forms.Button();
            this.btnRemoveDevice = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lstDesktop = new System.Windows.Forms.ListBox();
            this.lstDevice = new System.Windows.Forms.ListBox();
            this.open1 = new System.Windows.Forms.OpenFileDialog();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // btnAddDLLDesktop
            // 
            this.btnAddDLLDesktop.Location = new System.Drawing.Point(168, 171);
            this.btnAddDLLDesktop.Name = "btnAddDLLDesktop";
            this.btnAddDLLDesktop.Size = new System.Drawing.Size(68, 24);
            this.btnAddDLLDesktop.TabIndex = 0;
            this.btnAddDLLDesktop.Text = "Add DLL";
            this.btnAddDLLDesktop.Click += new System.EventHandler(this.btnAddDLLDesktop_Click);
            // 
            // btnAddDLLBoth
            // 
            this.btnAddDLLBoth.Location = new System.Drawing.Point(84, 171);
            this.btnAddDLLBoth.Name = "btnAddDLLBoth";
            this.btnAddDLLBoth.Size = new System.Drawing.Size(68, 24);
            this.btnAddDLLBoth.TabIndex = 1;
            this.btnAddDLLBoth.Text = "Add DLL";
            this.btnAddDLLBoth.Click += new System.EventHandler(this.btnAddDLLBoth_Click);
            // 
            // btnAddDLLDevice
            // 
            this.btnAddDLLDevice.Location = new System.Drawing.Point(4, 172);
            this.btnAddDLLDevice.Name = "btnAddDLLDevice";
            this.btnAddDLLDevice.Size = new System.Drawing.Size(68, 24);
            this.btnAddDLLDevice.TabIndex = 2;
            this.btnAddDLLDevice.Text = "Add DLL";
            this.btnAddDLLDevice.Click += new System.EventHandler(this.btnAddDLLDevice_Click);
            // 
            // btnAddCodeBoth
            // 
            this.btnAddCodeBoth.Location = new System.Drawing.Point(84, 204);
            this.btnAddCodeBoth.Name = "btnAddCodeBoth";
            this.btnAddCodeBoth.Size = new System.Drawing.Size(68, 24);
            this.btnAddCodeBoth.TabIndex = 3;
            this.btnAddCodeBoth.Text = "Add Code";
            this.btnAddCodeBoth.Click += new System.EventHandler(this.btnAddCodeBoth_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label3.Location = new System.Drawing.Point(100, 140);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 23);
            this.label3.Text = "Both";
            // 
            // btnAddCodeDesktop
            // 
            this.btnAddCodeDesktop.Location = new System.Drawing.Point(168, 203);
            this.btnAddCodeDesktop.Name = "btnAddCodeDesktop";
            this.btnAddCodeDesktop.Size = new System.Drawing.Size(68, 24);
            this.btnAddCodeDesktop.TabIndex = 5;
            this.btnAddCodeDesktop.Text = "Add Code";
            this.btnAddCodeDesktop.Click += new System.EventHandler(this.btnAddCodeDesktop_Click);
            // 
            // btnAddCodeDevice
            // 
            this.btnAddCodeDevice.Location = new System.Drawing.Point(4, 204);
            this.btnAddCodeDevice.Name = "btnAddCodeDevice";
            this.btnAddCodeDevice.Size = new System.Drawing.Size(68, 24);
            this.btnAddCodeDevice.TabIndex = 6;
            this.btnAddCodeDevice.Text = "Add Code";
            this.btnAddCodeDevice.Click += new System.EventHandler(this.btnAddCodeDevice_Click);
            // 
            // btnRemoveDesktop
            // 
            this.btnRemoveDesktop.Location = new System.Drawing.Point(168, 232);
            this.btnRemoveDesktop.Name = "btnRemoveDesktop";
            this.btnRemoveDesktop.Size = new System.Drawing.Size(68, 24);
            this.btnRemoveDesktop.TabIndex = 7;
            this.btnRemoveDesktop.Text = "Remove";
            this.btnRemoveDesktop.Click += new System.EventHandler(this.btnRemoveDesktop_Click);
            // 
            // btnRemoveDevice
            // 
            this.btnRemoveDevice.Location = new System.Drawing.Point(4, 235);
            this.btnRemoveDevice.Name = "btnRemoveDevice";
            this.btnRemoveDevice.Size = new System.Drawing.Size(68, 24);
            this.btnRemoveDevice.TabIndex = 8;
            this.btnRemoveDevice.Text = "Remove";
            this.btnRemoveDevice.Click += new System.EventHandler(this.btnRemoveDevice_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label2.Location = new System.Drawing.Point(172, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 23);
            this.label2.Text = "Desktop";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label1.Location = new System.Drawing.Point(12, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.Text = "Device";
            // 
            // lstDesktop
            // 
            this.lstDesktop.Location = new System.Drawing.Point(124, 4);
            this.lstDesktop.Name = "lstDesktop";
            this.lstDesktop.Size = new System.Drawing.Size(112, 128);
            this.lstDesktop.TabIndex = 11;
            // 
            // lstDevice
            // 
            this.lstDevice.Location = new System.Drawing.Point(4, 4);
            this.lstDevice.Name = "lstDevice";
            this.lstDevice.Size = new System.Drawing.Size(112, 128);
            this.lstDevice.TabIndex = 12;
            // 
            // frmInclude
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.btnAddDLLDesktop);
            this.Controls.Add(this.btnAddDLLBoth);
            this.Controls.Add(this.btnAddDLLDevice);
            this.Controls.Add(this.btnAddCodeBoth);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnAddCodeDesktop);
            this.Controls.Add(this.btnAddCodeDevice);
            this.Controls.Add(this.btnRemoveDesktop);
            this.Controls.Add(this.btnRemoveDevice);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstDesktop);
            this.Controls.Add(this.lstDevice);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmInclude";
            this.Text = "Components";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInclude_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        public frmInclude(Form1 form1)
        {
            InitializeComponent();
            this.form1 = form1;
            foreach (string s in alDesktop)
            {
                lstDesktop.Items.Add(s);
            }
            foreach (string s in alDevice)
            {
                lstDevice.Items.Add(s);
            }
            // Turns off the input panel held by the main form's CRunner.
            form1.CRunner.inputPanel.Enabled = false;
            // Scaling runs when either factor differs from 1, and each top-level control is passed
            // to frmDesign.ScaleControls.
            if (CRunner.scaleX != 1 || CRunner.scaleY != 1)
            {
                foreach (Control ctl in Controls)
                {
                    frmDesign.ScaleControls(ctl);
                }
            }
        }
        /// <summary>
        /// Reads open1.FileName, so call it only after ShowDialog returned something other than
        /// Cancel. For example, C:\x\lib.dll with b4pDir C:\y is copied to C:\y\lib.dll and
        /// "lib.dll" is returned. Any copy exception is swallowed, so the name is returned even if
        /// the copy failed.
        /// </summary>
        private string AddFile()
        {
            // The directory test is a plain string comparison, and File.Copy overwrites an
            // existing file of the same name.
            if (Path.GetDirectoryName(open1.FileName) != CRunner.b4pDir)//copy file (if needed) to the working dir
            {
                try
                {
                    File.Copy(open1.FileName, Path.Combine(CRunner.b4pDir, Path.GetFileName(open1.FileName)), true);
                }
                catch
                {
                }
            }
            return Path.GetFileName(open1.FileName);
        }
        private void btnRemoveDevice_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then the click does nothing.
            if (lstDevice.SelectedIndex > -1)
            {
                lstDevice.Items.RemoveAt(lstDevice.SelectedIndex);
            }
        }

        private void btnAddDLLDevice_Click(object sender, EventArgs e)
        {
            open1.Filter = "DLL files|*.dll";
            // Only Cancel aborts; any other result goes on to copy the file.
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            // Items are compared by name, so the same name from another folder is not listed
            // twice, though its copy still overwrites the file in b4pDir.
            if (!lstDevice.Items.Contains(fn))
                lstDevice.Items.Add(fn);
        }

        private void btnAddCodeDevice_Click(object sender, EventArgs e)
        {
            open1.Filter = "Code files(*.txt)|*.txt";
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            if (!lstDevice.Items.Contains(fn))
                lstDevice.Items.Add(fn);
        }

        private void btnAddDLLBoth_Click(object sender, EventArgs e)
        {
            open1.Filter = "DLL files|*.dll";
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            if (!lstDevice.Items.Contains(fn))
                lstDevice.Items.Add(fn);
            // Each list is checked separately, so a name already in one list is added only to the
            // other.
            if (!lstDesktop.Items.Contains(fn))
                lstDesktop.Items.Add(fn);
        }

        private void btnAddCodeBoth_Click(object sender, EventArgs e)
        {
            open1.Filter = "Code files(*.txt)|*.txt";
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            if (!lstDevice.Items.Contains(fn))
                lstDevice.Items.Add(fn);
            if (!lstDesktop.Items.Contains(fn))
                lstDesktop.Items.Add(fn);
        }

        private void btnAddDLLDesktop_Click(object sender, EventArgs e)
        {
            open1.Filter = "DLL files|*.dll";
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            if (!lstDesktop.Items.Contains(fn))
                lstDesktop.Items.Add(fn);
        }

        private void btnAddCodeDesktop_Click(object sender, EventArgs e)
        {
            open1.Filter = "Code files(*.txt)|*.txt";
            if (open1.ShowDialog() == DialogResult.Cancel)
                return;
            string fn = AddFile();
            if (!lstDesktop.Items.Contains(fn))
                lstDesktop.Items.Add(fn);
        }

        private void btnRemoveDesktop_Click(object sender, EventArgs e)
        {
            if (lstDesktop.SelectedIndex > -1)
            {
                lstDesktop.Items.RemoveAt(lstDesktop.SelectedIndex);
            }
        }

        private void frmInclude_Closing(object sender, CancelEventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you want to keep changes?", "Basic4ppc",
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            // No matches no case, so the form closes and the edits are discarded; Cancel keeps it
            // open.
            switch (result)
            {
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
                case DialogResult.Yes:
                    // Both static lists are cleared and then refilled in list box order.
                    alDevice.Clear();
                    alDesktop.Clear();
                    foreach (string s in lstDevice.Items)
                    {
                        alDevice.Add(s);
                    }
                    foreach (string s in lstDesktop.Items)
                    {
                        alDesktop.Add(s);
                    }
                    // Marks the project as changed on the main form.
                    Form1.needToSave = true;
                    break;
            }
        }
    }
}
