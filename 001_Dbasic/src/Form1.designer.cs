namespace Dbasic {
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Threading;
	using System.Text.RegularExpressions;

	public class Form1 : System.Windows.Forms.Form
	{
		#region const
		const string INIFILE				= "b4pV6.8.ini";
		
		private const bool MATH = false, STRING = true;

		#endregion
		#region fields
		private static string commandLineFile = "";
		public static string includedText				= "";
		public static bool needToSave					= false;
		public static bool blnCheckUnassigned			= true;
		public static string MainName					= "Main";

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.ComponentModel.Container components;
		public System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem11;
		public System.Windows.Forms.TextBox txtDesc;
		private System.Windows.Forms.MenuItem mnuRefresh;
		private System.Windows.Forms.MenuItem mnuCreateNewForm;
		private System.Windows.Forms.MenuItem mnuDesign;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuOpenSource;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveAs;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem mnuKeysCP;
		private System.Windows.Forms.MenuItem mnuKeysQ;
		private System.Windows.Forms.MenuItem mnuKeyOP;
		private System.Windows.Forms.MenuItem mnuSmartHelp;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ContextMenu ctxtMenu;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuConstants;
		private System.Windows.Forms.MenuItem mnuUnTab;
		private bool girsaMelea;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem mnuGeneral;
		private System.Windows.Forms.MenuItem mnuKeywords;
		private System.Windows.Forms.MenuItem mnuControls;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuComponents;
		private System.Windows.Forms.MenuItem addObjectsMenu;
		private System.Windows.Forms.MenuItem removeObjectsMenu;
		private System.Windows.Forms.Panel pnlInput;
		private System.Windows.Forms.Button btnCloseInput;
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.MenuItem mnuAutoSave;
		private System.Windows.Forms.MenuItem mnuCheckUnassigned;
		private System.Windows.Forms.Label lblInput;
		private System.Windows.Forms.MenuItem mnuCommandLine;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem mnuWordWrap;
		private System.Windows.Forms.MenuItem mnuFontSize;
		private System.Windows.Forms.MenuItem mnuAddToThisModule;
		private System.Windows.Forms.MenuItem mnuAddToNewModule;
		public string purchaseURL = "www.basic4ppc.example";
		private System.Windows.Forms.MenuItem mnuModules;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem mnuAddNewModule;
		private System.Windows.Forms.MenuItem mnuAddExistingModule;
		private System.Windows.Forms.MenuItem mnuRemoveModule;
		private System.Windows.Forms.MenuItem mnuModulesList;
		private string mnuObjectPressed;
		private System.Windows.Forms.MenuItem mnuModulesSeparator;
		private System.Collections.ArrayList alSubList = new System.Collections.ArrayList();
		private bool switchingPages;
		private string fileNameVal;
		private string iconFile = "";
		private System.Collections.ArrayList recentFiles = new System.Collections.ArrayList();
		System.Windows.Forms.MenuItem mnuFind;
		private System.Windows.Forms.Panel pnlFind;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnFindClose;
		public CRunner CRunner;
		private System.Windows.Forms.Timer sipTimer = new System.Windows.Forms.Timer();
		public List<Line> lines = new List<Line>();
		private string commandLine = "";
		
		public LinesWords lw;
		private bool smartHelp;
		public Hashtable htCodePages = new Hashtable();
		public static Dictionary<string, Dictionary<string, string>> htObjectsDescs;
		public static Dictionary<string, List<SProperties>> htObjectsFields;
		Microsoft.WindowsCE.Forms.InputPanel sip = new Microsoft.WindowsCE.Forms.InputPanel();
		public CCodePage currentPage;
		private Regex rxFillSubs = new Regex(@"(?<=\n\s*((private|public)?)\s*sub +)[a-zA-Z0-9_]*", RegexOptions.Multiline|RegexOptions.IgnoreCase);
		private Regex rxFillSubsEndSub = new Regex(@"\n\s*end *sub", RegexOptions.IgnoreCase|RegexOptions.Multiline);
		private frmDesign frmDesign;
		private System.Windows.Forms.MenuItem mnuOK;
		private int sipStart;
		private int sipLength;
		#endregion

		private class MenuComparator : IComparer<MenuItem> {
			public int Compare(MenuItem x, MenuItem y) {
				return string.Compare(x.Text, y.Text);
			}
		}

		private static void Main(string[] args) {
			if (args.Length > 0) {
				commandLineFile = args[0];
			}
			Application.Run(new Form1());
		}

			#region Constructor FORM
		public Form1()
		{
			InitializeComponent();
			Other.Descriptions.LoadKeyboardData();
			CRunner = new CRunner(this);
			Other.InternalControls.InitializeControlsTypes(CRunner);
			lw = new LinesWords(CRunner, this);
			Other.Descriptions.LoadDesc();
			Other.Descriptions.SetForm1(this);
			LoadINI();
			NewFile();
			sip.EnabledChanged += new EventHandler(sip_EnabledChanged);
		}
			#endregion

		#region protected void Dispose
		protected override void Dispose( bool disposing ) {
				if( disposing ){
					if (components != null) {
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuOpenSource = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuGeneral = new System.Windows.Forms.MenuItem();
			this.mnuConstants = new System.Windows.Forms.MenuItem();
			this.mnuControls = new System.Windows.Forms.MenuItem();
			this.mnuKeywords = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuModulesList = new System.Windows.Forms.MenuItem();
			this.mnuRefresh = new System.Windows.Forms.MenuItem();
			this.mnuModulesSeparator = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuFind = new System.Windows.Forms.MenuItem();
			this.mnuUnTab = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mnuSmartHelp = new System.Windows.Forms.MenuItem();
			this.mnuWordWrap = new System.Windows.Forms.MenuItem();
			this.mnuFontSize = new System.Windows.Forms.MenuItem();
			this.mnuAutoSave = new System.Windows.Forms.MenuItem();
			this.mnuCheckUnassigned = new System.Windows.Forms.MenuItem();
			this.mnuCommandLine = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuComponents = new System.Windows.Forms.MenuItem();
			this.addObjectsMenu = new System.Windows.Forms.MenuItem();
			this.removeObjectsMenu = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.mnuModules = new System.Windows.Forms.MenuItem();
			this.mnuAddNewModule = new System.Windows.Forms.MenuItem();
			this.mnuAddExistingModule = new System.Windows.Forms.MenuItem();
			this.mnuRemoveModule = new System.Windows.Forms.MenuItem();
			this.mnuDesign = new System.Windows.Forms.MenuItem();
			this.mnuCreateNewForm = new System.Windows.Forms.MenuItem();
			this.mnuAddToThisModule = new System.Windows.Forms.MenuItem();
			this.mnuAddToNewModule = new System.Windows.Forms.MenuItem();
			this.mnuKeyOP = new System.Windows.Forms.MenuItem();
			this.mnuKeysCP = new System.Windows.Forms.MenuItem();
			this.mnuKeysQ = new System.Windows.Forms.MenuItem();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.ctxtMenu = new System.Windows.Forms.ContextMenu();
			this.pnlInput = new System.Windows.Forms.Panel();
			this.lblInput = new System.Windows.Forms.Label();
			this.txtInput = new System.Windows.Forms.TextBox();
			this.btnCloseInput = new System.Windows.Forms.Button();
			this.pnlFind = new System.Windows.Forms.Panel();
			this.btnFindClose = new System.Windows.Forms.Button();
			this.btnFind = new System.Windows.Forms.Button();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.pnlInput.SuspendLayout();
			this.pnlFind.SuspendLayout();
			this.SuspendLayout();
			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.mnuModulesList);
			this.mainMenu1.MenuItems.Add(this.menuItem5);
			this.mainMenu1.MenuItems.Add(this.mnuDesign);
			this.mainMenu1.MenuItems.Add(this.mnuKeyOP);
			this.mainMenu1.MenuItems.Add(this.mnuKeysCP);
			this.mainMenu1.MenuItems.Add(this.mnuKeysQ);
			this.mainMenu1.MenuItems.Add(this.mnuOK);
			// menuItem1
			this.menuItem1.MenuItems.Add(this.mnuNew);
			this.menuItem1.MenuItems.Add(this.mnuOpenSource);
			this.menuItem1.MenuItems.Add(this.mnuSave);
			this.menuItem1.MenuItems.Add(this.mnuSaveAs);
			this.menuItem1.MenuItems.Add(this.menuItem11);
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem9);
			this.menuItem1.Text = "File";
			this.mnuNew.Text = "New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			this.mnuOpenSource.Text = "Open Source";
			this.mnuOpenSource.Click += new System.EventHandler(this.mnuOpenSource_Click);
			this.mnuSave.Text = "Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			this.mnuSaveAs.Text = "Save As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			this.menuItem11.Text = "Run";
			this.menuItem11.Click += new System.EventHandler(this.button1_Click);
			this.menuItem2.Text = "-";
			// menuItem4
			this.menuItem4.MenuItems.Add(this.mnuGeneral);
			this.menuItem4.MenuItems.Add(this.mnuConstants);
			this.menuItem4.MenuItems.Add(this.mnuControls);
			this.menuItem4.MenuItems.Add(this.mnuKeywords);
			this.menuItem4.MenuItems.Add(this.menuItem14);
			this.menuItem4.MenuItems.Add(this.mnuAbout);
			this.menuItem4.Text = "Help";
			this.mnuGeneral.Text = "General";
			this.mnuGeneral.Click += new System.EventHandler(this.mnuGeneral_Click);
			this.mnuConstants.Text = "Constants";
			this.mnuConstants.Click += new System.EventHandler(this.mnuConstants_Click);
			this.mnuControls.Text = "Controls";
			this.mnuControls.Click += new System.EventHandler(this.mnuControls_Click);
			this.mnuKeywords.Text = "Keywords";
			this.mnuKeywords.Click += new System.EventHandler(this.mnuKeywords_Click);
			this.menuItem14.Text = "-";
			this.mnuAbout.Text = "About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			this.menuItem9.Text = "-";
			// mnuModulesList
			this.mnuModulesList.MenuItems.Add(this.mnuRefresh);
			this.mnuModulesList.MenuItems.Add(this.mnuModulesSeparator);
			this.mnuModulesList.Text = "Modules";
			this.mnuRefresh.Text = "Refresh";
			this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
			this.mnuModulesSeparator.Text = "-";
			// menuItem5
			this.menuItem5.MenuItems.Add(this.menuItem6);
			this.menuItem5.MenuItems.Add(this.menuItem7);
			this.menuItem5.MenuItems.Add(this.menuItem8);
			this.menuItem5.MenuItems.Add(this.mnuFind);
			this.menuItem5.MenuItems.Add(this.mnuUnTab);
			this.menuItem5.MenuItems.Add(this.menuItem3);
			this.menuItem5.MenuItems.Add(this.menuItem12);
			this.menuItem5.MenuItems.Add(this.mnuAutoSave);
			this.menuItem5.MenuItems.Add(this.mnuCheckUnassigned);
			this.menuItem5.MenuItems.Add(this.mnuCommandLine);
			this.menuItem5.MenuItems.Add(this.menuItem10);
			this.menuItem5.MenuItems.Add(this.mnuComponents);
			this.menuItem5.MenuItems.Add(this.addObjectsMenu);
			this.menuItem5.MenuItems.Add(this.removeObjectsMenu);
			this.menuItem5.MenuItems.Add(this.menuItem15);
			this.menuItem5.MenuItems.Add(this.mnuModules);
			this.menuItem5.Text = "Tools";
			this.menuItem6.Text = "Cut";
			this.menuItem6.Click += new System.EventHandler(this.menuItemCut_Click);
			this.menuItem7.Text = "Copy";
			this.menuItem7.Click += new System.EventHandler(this.menuItemCopy_Click);
			this.menuItem8.Text = "Paste";
			this.menuItem8.Click += new System.EventHandler(this.menuItemPaste_Click);
			this.mnuFind.Text = "Find";
			this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
			this.mnuUnTab.Text = "Untab";
			this.mnuUnTab.Click += new System.EventHandler(this.mnuUnTab_Click);
			this.menuItem3.Text = "-";
			// menuItem12
			this.menuItem12.MenuItems.Add(this.mnuSmartHelp);
			this.menuItem12.MenuItems.Add(this.mnuWordWrap);
			this.menuItem12.MenuItems.Add(this.mnuFontSize);
			this.menuItem12.Text = "Interface";
			this.mnuSmartHelp.Checked = true;
			this.mnuSmartHelp.Text = "SmartHelp";
			this.mnuSmartHelp.Click += new System.EventHandler(this.mnuSmartHelp_Click);
			this.mnuWordWrap.Checked = true;
			this.mnuWordWrap.Text = "Word Wrap";
			this.mnuWordWrap.Click += new System.EventHandler(this.mnuWordWrap_Click);
			this.mnuFontSize.Text = "Font Size";
			this.mnuFontSize.Click += new System.EventHandler(this.mnuFontSize_Click);
			this.mnuAutoSave.Checked = true;
			this.mnuAutoSave.Text = "Auto Save";
			this.mnuAutoSave.Click += new System.EventHandler(this.mnuAutoSave_Click);
			this.mnuCheckUnassigned.Checked = true;
			this.mnuCheckUnassigned.Text = "Check unassigned variables";
			this.mnuCheckUnassigned.Click += new System.EventHandler(this.mnuCheckUnassigned_Click);
			this.mnuCommandLine.Text = "Command line arguments";
			this.mnuCommandLine.Click += new System.EventHandler(this.mnuCommandLine_Click);
			this.menuItem10.Text = "-";
			this.mnuComponents.Text = "Components...";
			this.mnuComponents.Click += new System.EventHandler(this.mnuComponents_Click);
			this.addObjectsMenu.Text = "Add Object";
			this.removeObjectsMenu.Text = "Remove Object";
			this.menuItem15.Text = "-";
			// mnuModules
			this.mnuModules.MenuItems.Add(this.mnuAddNewModule);
			this.mnuModules.MenuItems.Add(this.mnuAddExistingModule);
			this.mnuModules.MenuItems.Add(this.mnuRemoveModule);
			this.mnuModules.Text = "Modules";
			this.mnuAddNewModule.Text = "Add New Empty Module";
			this.mnuAddNewModule.Click += new System.EventHandler(this.mnuAddNewModule_Click);
			this.mnuAddExistingModule.Text = "Add Existing Module";
			this.mnuAddExistingModule.Click += new System.EventHandler(this.mnuAddExistingModule_Click);
			this.mnuRemoveModule.Text = "Remove Module";
			this.mnuRemoveModule.Click += new System.EventHandler(this.mnuRemoveModule_Click);
			// mnuDesign
			this.mnuDesign.MenuItems.Add(this.mnuCreateNewForm);
			this.mnuDesign.Text = "Design";
			this.mnuCreateNewForm.MenuItems.Add(this.mnuAddToThisModule);
			this.mnuCreateNewForm.MenuItems.Add(this.mnuAddToNewModule);
			this.mnuCreateNewForm.Text = "Create New Form";
			this.mnuAddToThisModule.Text = "Add To This Module";
			this.mnuAddToThisModule.Click += new System.EventHandler(this.mnuAddFormToThisModule);
			this.mnuAddToNewModule.Text = "Add To New Module";
			this.mnuAddToNewModule.Click += new System.EventHandler(this.mnuAddFormToNewModule);
			// keys
			this.mnuKeyOP.Text = " ( ";
			this.mnuKeyOP.Click += new System.EventHandler(this.mnuKeysOP_Click);
			this.mnuKeysCP.Text = " ) ";
			this.mnuKeysCP.Click += new System.EventHandler(this.mnuKeysCP_Click);
			this.mnuKeysQ.Text = " \" ";
			this.mnuKeysQ.Click += new System.EventHandler(this.mnuKeysQ_Click);
			// textBox1
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.MaxLength = 64000;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(240, 152);
			this.textBox1.TabIndex = 1;
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			// txtDesc
			this.txtDesc.Location = new System.Drawing.Point(0, 152);
			this.txtDesc.Multiline = true;
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDesc.Size = new System.Drawing.Size(240, 40);
			this.txtDesc.TabIndex = 2;
			// dialogs
			this.openFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			this.saveFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			// pnlInput
			this.pnlInput.BackColor = System.Drawing.Color.LightGray;
			this.pnlInput.Controls.Add(this.lblInput);
			this.pnlInput.Controls.Add(this.txtInput);
			this.pnlInput.Controls.Add(this.btnCloseInput);
			this.pnlInput.Location = new System.Drawing.Point(24, 24);
			this.pnlInput.Name = "pnlInput";
			this.pnlInput.Size = new System.Drawing.Size(160, 96);
			this.pnlInput.Visible = false;
			// lblInput
			this.lblInput.Location = new System.Drawing.Point(16, 8);
			this.lblInput.Name = "lblInput";
			this.lblInput.Size = new System.Drawing.Size(136, 20);
			this.lblInput.Text = "Object Name:";
			// txtInput
			this.txtInput.Location = new System.Drawing.Point(16, 32);
			this.txtInput.Name = "txtInput";
			this.txtInput.Size = new System.Drawing.Size(128, 21);
			this.txtInput.TabIndex = 1;
			// btnCloseInput
			this.btnCloseInput.Location = new System.Drawing.Point(80, 64);
			this.btnCloseInput.Name = "btnCloseInput";
			this.btnCloseInput.Size = new System.Drawing.Size(64, 24);
			this.btnCloseInput.TabIndex = 2;
			this.btnCloseInput.Text = "Close";
			this.btnCloseInput.Click += new System.EventHandler(this.btnCloseInput_Click);
			// pnlFind
			this.pnlFind.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.pnlFind.Controls.Add(this.btnFindClose);
			this.pnlFind.Controls.Add(this.btnFind);
			this.pnlFind.Controls.Add(this.txtFind);
			this.pnlFind.Controls.Add(this.label1);
			this.pnlFind.Location = new System.Drawing.Point(3, 152);
			this.pnlFind.Name = "pnlFind";
			this.pnlFind.Size = new System.Drawing.Size(223, 36);
			this.pnlFind.Visible = false;
			// btnFindClose
			this.btnFindClose.Location = new System.Drawing.Point(205, 0);
			this.btnFindClose.Name = "btnFindClose";
			this.btnFindClose.Size = new System.Drawing.Size(15, 17);
			this.btnFindClose.TabIndex = 3;
			this.btnFindClose.Text = "X";
			this.btnFindClose.Click += new System.EventHandler(this.btnFindClose_Click);
			// btnFind
			this.btnFind.Location = new System.Drawing.Point(143, 6);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(45, 20);
			this.btnFind.TabIndex = 2;
			this.btnFind.Text = "Go";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// txtFind
			this.txtFind.Location = new System.Drawing.Point(50, 6);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(87, 21);
			this.txtFind.TabIndex = 0;
			// label1
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Search:";
			// mnuOK
			this.mnuOK.Text = "OK";
			this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
			// Form1
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.Silver;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			this.Controls.Add(this.pnlFind);
			this.Controls.Add(this.pnlInput);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.txtDesc);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "Basic4ppc";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.GotFocus += new System.EventHandler(this.Form1_GotFocus);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.pnlInput.ResumeLayout(false);
			this.pnlFind.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region about button click
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			string version;
			if (!girsaMelea) {
				version = "Trial Version";
			}
			else {
				version = "Full Version";
			}
			MessageBox.Show("Basic4ppc\r\n\r\nNorthwind Labs\r\n" + version + "\r\nVersion: " + CRunner.VERSION + "\r\n.Net Version: " + Environment.Version.ToString(3) + "\ndpiX: " + Math.Round(96d * CRunner.scaleX).ToString(CRunner.cul) + ", dpiY: " + Math.Round(96d * CRunner.scaleY).ToString(CRunner.cul) + "\r\n\r\nwww.basic4ppc.example", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}
			#endregion

		#region real help button click
		private void mnuConstants_Click(object sender, System.EventArgs e)
		{
			frmHelp f = new frmHelp("Constants.txt", this);
			f.ShowDialog();
			f.Dispose();
		}
			#endregion

		#region mnuKeys button clicks
		private void mnuKeysOP_Click(object sender, System.EventArgs e)
		{
			Other.Descriptions.mnuKeys((int)Keys.D9);
		}

		private void mnuKeysCP_Click(object sender, System.EventArgs e)
		{
			Other.Descriptions.mnuKeys((int)Keys.D0);
		}

		private void mnuKeysQ_Click(object sender, System.EventArgs e)
		{
			Other.Descriptions.mnuKeys((int)Keys.Oem7);
		}
			#endregion

		#region btnRun_Click
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (mnuAutoSave.Checked) {
				mnuSave_Click(null, null);
			}
			Cursor.Current = Cursors.WaitCursor;
			CRunner.htSubs = new Dictionary<string, Sub>();
			CRunner.htLabels = new System.Collections.Hashtable();
			CRunner.lines = new List<Line>();
			CRunner.alGotoWords = new ArrayList();
			CRunner.alGotoWords.Add(null);
			CRunner.objectsText = "";
			CRunner.TransColor = Color.Violet;

			blnCheckUnassigned = mnuCheckUnassigned.Checked;

			CRunner.modulesNames = new string[htCodePages.Count];
			CRunner.alAssembly.Clear();

			Thread.SetData(Thread.GetNamedDataSlot("CRunner"), CRunner);
			includedText = "";
			foreach (string s in frmInclude.alDevice) {
				if (Path.GetExtension(s).ToLower(CRunner.cul) == ".txt") {
					try {
						using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, s), System.Text.Encoding.UTF8)) {
							includedText += "\r\n" + LinesWords.CrLf(sr.ReadToEnd()); // CRLF like the main module's text (CCodePage.Text)
						}
					}
					catch {
						Cursor.Current = Cursors.Default;
						Form1.ShowSourceError("Error loading file: \n" + s);
						return;
					}
				}
				else if (Path.GetExtension(s).ToLower(CRunner.cul) == ".dll") {
					CRunner.alAssembly.Add(s);
				}
			}
			try {
				lw.BreakToLines(htCodePages, false, false);
			}
			catch (Exception ex) {
				Cursor.Current = Cursors.Default;
				MessageBox.Show(ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				if (LinesWords.errorIndex > 0 && LinesWords.errorIndex < textBox1.Text.Length) {
					textBox1.SelectionStart = LinesWords.errorIndex;
					textBox1.SelectionLength = 0;
					textBox1.ScrollToCaret();
					textBox1.Focus();
				}
				return;
			}
			CRunner.globals = new Locals();
			CRunner.globals.Arrays = new Dictionary<string, ArrayVariable>();
			CRunner.globals.Reg = new Dictionary<string, RegularVariable>();
			int i = 0;
			CRunner.alDesignText.Clear();
			foreach (DictionaryEntry di in htCodePages) {
				CCodePage p = (CCodePage)di.Value;
				foreach (KeyValuePair<string, ObjectsUI> kvp in p.htObjects) {
					CRunner.objectsText += "_" + p.nameToLower + "_" + kvp.Key + ":" + kvp.Value.className + "\r\n";
				}
				CRunner.alDesignText.Add(p.pageDesignText);
				CRunner.modulesNames[i] = p.nameToLower;
				i++;
			}
			{
				ArrayString arguments = new ArrayString(GetArguments());
				CRunner.globals.Arrays.Add(CRunner.FixModuleNames("args", MainName.ToLower(CRunner.cul)), arguments);
				CRunner.StartProgram();
			}
		}
			#endregion

			#region GetArguments
		private string[] GetArguments() {
			if (commandLine.Length == 0) {
			  return new string[0];
			}
			int index;
			int lastSeparator = -1;
			ArrayList res = new ArrayList();
			for (index = 0; index < commandLine.Length; index++) {
				if (commandLine[index] == '\"') {
					lastSeparator = index;
					index++;
					for (;index < commandLine.Length && commandLine[index] != '\"'; index++);
					string item = commandLine.Substring(lastSeparator + 1, index - lastSeparator - 1);
					if (item.Length > 0) {
						res.Add(item);
					}
					lastSeparator = index;
				}
				else if (commandLine[index] == ' ') {
					string item = commandLine.Substring(lastSeparator + 1, index - lastSeparator - 1);
					if (item.Length > 0) {
						res.Add(item);
					}
					lastSeparator = index;
				}
			}
			if (index == commandLine.Length) {
				string item = commandLine.Substring(lastSeparator + 1, index - lastSeparator - 1);
				if (item.Length > 0) {
					res.Add(item);
				}
			}
			return (string[])res.ToArray(typeof(string));
		}
			#endregion

		#region textBox1_KeyPress
		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (smartHelp && " ()\n\r".IndexOf(e.KeyChar) > -1 && currentPage != null) {
				currentPage.SmartHelp(e.KeyChar);
			}
			else if (smartHelp && e.KeyChar == '.') {
				ShowControlProperties();
			}
			// Enter ends the line in CRLF as on the device (Mono's TextBox would put "\n" alone), so
			// the line indexes the compiler gives for the caret match the editor's text.
			if (e.KeyChar == '\r') {
				textBox1.SelectedText = "\r\n";
				e.Handled = true;
			}
		}
			#endregion

			#region ShowMemberList -
		private void ShowMemberList(string s, CCodePage page) {
			if (page.htIControls.ContainsKey(s)) {
				ShowMemberListImpl(page.htIControls[s]);
			}
			else if (page.htObjects.ContainsKey(s)) {
				if (page.htObjects[s].fields == null) return; //unknown object
				ShowMemberListImpl(page.htObjects[s].fields);
			}
			else if (page.htStructsForIDE.ContainsKey(s)) {
				List<SProperties> l = page.htStructsForIDE[s];
				ShowMemberListImpl(l);
			}
			else if (htObjectsDescs.ContainsKey(s)) {
				List<SProperties> l = htObjectsFields[s];
				ShowMemberListImpl(l);
			}
			else if (Other.InternalControls.controlClasses.ContainsKey(s)) {
				Other.InternalControl ic = Other.InternalControls.controlClasses[s];
				if (ic.properties != null)
					ShowMemberListImpl(ic.properties);
			}
		}
		
		private void ShowMemberListImpl(List<SProperties> lst) {
			ctxtMenu.MenuItems.Clear();
			foreach (SProperties sp in lst) {
				MenuItem mi = new MenuItem();
				mi.Text = sp.mnuText;
				mi.Click += new EventHandler(Other.Descriptions.ctxtMenuItemClick);
				ctxtMenu.MenuItems.Add(mi);
			}
			ctxtMenu.Show(textBox1, new Point(200, 2));
		}
		
		private void ShowControlProperties() {
			int i = textBox1.SelectionStart;
			if (i > 2 && textBox1.Text[i - 1] == ')') {
				int depth = 1;
				i -= 2;
				for (; i >= 0; i--) {
					if (textBox1.Text[i] == ')') {
						depth++;
					}
					else if (textBox1.Text[i] == '(') {
						depth--;
						if (depth == 0) {
							break;
						}
					}
					else if (textBox1.Text[i] == '\n') {
						return;
					}
				}
			}
			string s = textBox1.Text;
			string val;
			for (int j = i - 1; j >= 0; j--) {
				if ((LinesWords.sepWord + "\n").IndexOf(s[j]) > -1) {
					val = s.Substring(j + 1, i - j - 1).ToLower(CRunner.cul);
					if (val == null) return;
					if (s[j] == '.') {
						for (int k = j - 1; k >= 0; k--) {
							if ((LinesWords.sepWord + "\n").IndexOf(s[k]) > -1) {
								string pageName = s.Substring(k + 1, j - k - 1).ToLower(CRunner.cul);
								if (pageName == null) return;
								if (htCodePages.Contains(pageName)) {
									ShowMemberList(val, (CCodePage)htCodePages[pageName]);
								}
								break;
							}
						}
					}
					else {
						if (htCodePages.Contains(val)) {
							CCodePage p = (CCodePage)htCodePages[val];
							if (p != currentPage) {
								p.publicCtxtMenu.Show(textBox1, new Point(200, 2));
							}
							else {
								currentPage.privateCtxtMenu.Show(textBox1, new Point(200, 2));
							}
						}
						else {
							ShowMemberList(val, currentPage);
						}
					}
					break;
				}
			}
		}
		#endregion

			#region menuSubs_Click
		private void menuSubs_Click(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			SwitchTab((CCodePage)htCodePages[(((MenuItem)mi.Parent).Text).ToLower(CRunner.cul)]);
			if (!SubExist(mi.Text)) {
				MessageBox.Show("Can't find sub: " + mi.Text);
			}
		}
		#endregion

		#region menuItem
		private void menuItemCut_Click(object sender, System.EventArgs e)
		{
			int i = textBox1.SelectionStart;
			string s = textBox1.SelectedText;
			if (s.Length == 0) return;
			textBox1.Text = textBox1.Text.Remove(textBox1.SelectionStart, s.Length);
			Other.Descriptions.SetClipboardData(s);
			textBox1.SelectionStart = i;
			textBox1.ScrollToCaret();
		}

		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			int i = textBox1.SelectionStart;
			string s = Other.Descriptions.GetClipboardData();
			if (s.Length == 0) return;
			if (textBox1.SelectionLength > 0) {
				textBox1.Text = textBox1.Text.Remove(i, textBox1.SelectionLength);
			}
			textBox1.Text = textBox1.Text.Insert(i, s);
			textBox1.SelectionStart = i + s.Length;
			textBox1.ScrollToCaret();
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			string s = textBox1.SelectedText;
			if (s.Length == 0) return;
			Other.Descriptions.SetClipboardData(s);
		}
		#endregion

			#region mnuRefresh_Click
		private void mnuRefresh_Click(object sender, System.EventArgs e)
		{
			foreach (DictionaryEntry kvp in htCodePages) {
				CCodePage p = (CCodePage)kvp.Value;
				if (p.TextChanged) {
					p.TextChanged = false;
					string s = "\r\n" + p.Text;
					MatchCollection matches = rxFillSubs.Matches(s, 0);
					p.menu.MenuItems.Clear();
					alSubList.Clear();
					foreach (Match m in matches) {
						string subName = m.ToString();
						subName = subName.Replace(" ", "").Replace("\n", "").Replace("\t", "").Replace("\r", "");
						if (subName.ToLower(CRunner.cul) == "globals") {
							Match endMatch = rxFillSubsEndSub.Match(s, m.Index);
							if (endMatch.Success) {
								string subText = s.Substring(m.Index, endMatch.Index + endMatch.Length - m.Index);
								//just check if text has changed:
								if (subText != p.subGlobalsString) {
									if (CRunner.htSubs == null) CRunner.htSubs = new Dictionary<string, Sub>();
									else CRunner.htSubs.Clear();
									lines = new List<Line>();
									lw.BreakToLines("\r\nsub " + subText, false, true, p);
									p.subGlobalsString = subText;
									p.intellipromptGlobals.Clear();
									p.intellipromptPublicGlobals.Clear();
									foreach (KeyValuePair<string, LinesWords.VarStatus> kvpvs in p.htGlobals) {
										LinesWords.VarStatus varStatus = kvpvs.Value;
										string val = kvpvs.Key;
										if ((varStatus & LinesWords.VarStatus.Public) == LinesWords.VarStatus.Public) {
											p.intellipromptPublicGlobals.Add(val);
											p.intellipromptGlobals.Add(val);
										}
										else {
											p.intellipromptGlobals.Add(val);
										}
									}
								}
							}
						}
						if (m.Groups[1].Value.ToLower(CRunner.cul) == "public") {
							subName = "P" + subName;
						}
						else {
							subName = "p" + subName;
						}
						alSubList.Add(subName);
					}
					alSubList.Sort();
					p.intellipromptSubs.Clear();
					p.intellipromptPublicSubs.Clear();
					foreach (string entry in alSubList) {
						MenuItem mi = new MenuItem();
						string val = entry.Substring(1);
						mi.Text = val;
						mi.Click += new EventHandler(menuSubs_Click);
						p.menu.MenuItems.Add(mi);
						if (entry[0] == 'P') {
							p.intellipromptPublicSubs.Add(val);
							p.intellipromptSubs.Add(val);
						}
						else {
							p.intellipromptSubs.Add(val);
						}
					}
					Other.Descriptions.RefreshPageCtxtMenus(p);
				}
			}
		}
		#endregion

		#region SubExist
		public bool SubExist(string subName) {
			subName = subName.ToLower(CRunner.cul);
			string s = textBox1.Text.ToLower(CRunner.cul);
			bool found = false;
			int i = s.IndexOf("sub");
			for (; i > -1 && i < s.Length; i = s.IndexOf("sub", i + 1)) {
				i += 3;
				for (; i < s.Length - 1; i++) {
					if (s[i] != ' ') {
						break;
					}
				}
				if (i + subName.Length > s.Length) break;
				if (s.Substring(i, subName.Length) == subName) {
					if (s.Length == i + subName.Length || " \r\n'\t(".IndexOf(s[i + subName.Length]) > -1) {
						found = true;
						break;
					}
				}
			}
			if (found) {
				textBox1.SelectionStart = textBox1.Text.Length - 1;
				textBox1.ScrollToCaret();
				textBox1.SelectionStart = i;
				textBox1.ScrollToCaret();
				return true;
			}
			return false;
		}
		#endregion

		public void MenuFormRefresh() {
			for (int i = mnuDesign.MenuItems.Count; i > 1; i--) {
				mnuDesign.MenuItems.RemoveAt(i - 1);
			}
			if (currentPage.alFormsMenuItems != null && currentPage.alFormsMenuItems.Count > 0) {
				List<MenuItem> sorted = new List<MenuItem>(currentPage.alFormsMenuItems);
				sorted.Sort(new MenuComparator());
				foreach (MenuItem mi in sorted) {
					mnuDesign.MenuItems.Add(mi);
				}
			}
		}
		#region menuLoadForm_Click
		public void menuLoadForm_Click(object sender, System.EventArgs e)
		{
			try{
				MenuItem mi = (MenuItem)sender;
				if (frmDesign == null) {
					frmDesign = new frmDesign();
				}
				frmDesign.Initialize(this, currentPage, mi.Text);
				frmDesign.Show();
			}catch(Exception ex){Form1.ShowSourceError(ex.Message.ToString(CRunner.cul));}
		}
		#endregion

			private string fileName {
				get { return fileNameVal; }
				set {
					fileNameVal = value;
					if (fileNameVal == "") {
						this.Text = "Basic4ppc";
					}
					else {
						this.Text = "Basic4ppc - " + Path.GetFileNameWithoutExtension(fileNameVal);
					}
				}
			}

		#region SaveFile
		private void SaveFile(string file) {
			try {
				using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.UTF8)) {
					Other.INIList ini = new Dbasic.Other.INIList();
					ini.Add("Version", CRunner.VERSION);
					CCodePage cp = (CCodePage)htCodePages[MainName.ToLower(CRunner.cul)];
					ini.Add("NumberOfForms", cp.alForms.Count);
					int i;
					for (i = 1;i <= cp.alForms.Count;i++) {
						ini.Add("Form" + i.ToString(CRunner.cul), (string)cp.alForms[i - 1]);
					}
					ini.Add("FormWidth", CRunner.screenX);
					ini.Add("FormHeight", CRunner.screenY);
					ini.Add("IconFile", iconFile);
					ini.Add("NumberOfDesktopIncludes", frmInclude.alDesktop.Count);
					for (i = 1;i <= frmInclude.alDesktop.Count;i++) {
						ini.Add("DesktopInclude" + i.ToString(CRunner.cul), frmInclude.alDesktop[i - 1]);
					}
					ini.Add("NumberOfDeviceIncludes", frmInclude.alDevice.Count);
					for (i = 1;i <= frmInclude.alDevice.Count;i++) {
						ini.Add("DeviceInclude" + i.ToString(CRunner.cul), frmInclude.alDevice[i - 1]);
					}
					ini.Add("NumberOfObjects", cp.htObjects.Count);
					i = 1;
					foreach (KeyValuePair<string, ObjectsUI> kvp in cp.htObjects) {
						ini.Add("Object" + i.ToString(CRunner.cul), kvp.Value.UpperCaseName + ":" + kvp.Value.className);
						i++;
					}
					ini.Add("NumberOfModules", htCodePages.Count - 1);
					i = 1;
					foreach (DictionaryEntry di in htCodePages) {
						if ((string)di.Key != MainName.ToLower(CRunner.cul)) {
							CCodePage p = (CCodePage)di.Value;
							ini.Add("Module" + i.ToString(CRunner.cul), p.name);
							ini.Add("ModuleVisible" + i.ToString(CRunner.cul), p.shouldBeDisplayedOnDesktop);
							SaveModule(Path.Combine(Path.GetDirectoryName(file), p.name + ".bas"), p);
							i++;
						}
					}
					Other.INIFile.Save(ini, sw);
					sw.Write(cp.pageDesignText);
					sw.Write("@EndOfDesignText@\r\n");
					sw.Write(cp.Text);
					
					sw.Close();
					AddRecentFile(file);
					UpdateRecentFiles();
					needToSave = false;
				}
			}
			catch {
				ShowSourceError("Error saving file.");
			}
		}
		#endregion
		#region mnuSave_Click
		private void mnuSave_Click(object sender, System.EventArgs e) {
			if (fileName == "") {
				mnuSaveAs_Click(sender, e);
			}
			else {
				SaveFile(fileName);
			}
		}
		#endregion


		#region mnuOpen
		private void mnuOpenSource_Click(object sender, System.EventArgs e)
		{
			if (SaveChanges()) return;
			openFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			if (openFileDialog1.ShowDialog() == DialogResult.Cancel) return;
			OpenFile(openFileDialog1.FileName);
		}
			
		private void OpenFile(string fileName) {
			try {
				CRunner.b4pDir = Path.GetDirectoryName(fileName);
				float ver;
				using (StreamReader sr = new StreamReader(fileName, System.Text.Encoding.UTF8)) {
					CCodePage p;
					string startingText;
					IDictionary<string, string> section = Other.INIFile.Load(sr, out startingText);
					RemoveModuleItems();
					htCodePages.Clear();
					if (section.Count == 0) { //old source code version
						p = OpenOldFile(sr, out ver);
						startingText = "";
					}
					else {
						ver = float.Parse(section["Version"], CRunner.cul);
						if (ver >= float.Parse(CRunner.VERSION, CRunner.cul) + 0.1) {
							MessageBox.Show("This file is from a newer version and it may run improperly.\nPlease check www.basic4ppc.example for updates.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
						}
						//Read Main module setings
						ArrayList formNames = new ArrayList();
						bool isMainModule = false;
						for (int i =1, to = int.Parse(section["NumberOfForms"], CRunner.cul); i <= to; i++) {
							string name = section["Form" + i.ToString(CRunner.cul)];
							if (name.ToLower(CRunner.cul) == "main") {
								isMainModule = true;
							}
							formNames.Add(name);
						}
						if (isMainModule) {
							Form1.MainName = "MainModule";
						}
						else {
							Form1.MainName = "Main";
						}
						p = CreateNewModule(Form1.MainName, true, true);
						p.alForms.AddRange(formNames);
						CRunner.screenX = int.Parse(section["FormWidth"]);
						CRunner.screenY = int.Parse(section["FormHeight"]);
						iconFile = section["IconFile"];
						frmInclude.alDesktop.Clear();
						frmInclude.alDevice.Clear();
						htObjectsFields = new Dictionary<string,List<SProperties>>();
						htObjectsDescs = new Dictionary<string,Dictionary<string,string>>();
						addObjectsMenu.Enabled = false;
						for (int count = int.Parse(section["NumberOfDesktopIncludes"], CRunner.cul), i = 1; i <= count; i++) {
							frmInclude.alDesktop.Add(section["DesktopInclude" + i.ToString(CRunner.cul)]);
						}
						for (int count = int.Parse(section["NumberOfDeviceIncludes"], CRunner.cul), i = 1; i <= count; i++) {
							frmInclude.alDevice.Add(section["DeviceInclude" + i.ToString(CRunner.cul)]);
						}
						LoadAssembliesDescription();
						for (int count = int.Parse(section["NumberOfObjects"], CRunner.cul), i = 1; i <= count; i++) {
							string objectLine = section["Object" + i.ToString(CRunner.cul)];
							int index = objectLine.IndexOf(':');
							AddUIObjects(objectLine.Substring(0, index), objectLine.Substring(index + 1), p);
						}
						for (int count = int.Parse(section["NumberOfModules"], CRunner.cul), i = 1; i <= count; i++) {
							string name = section["Module" + i.ToString(CRunner.cul)];
							bool display = section["ModuleVisible" + i.ToString(CRunner.cul)] == "1";
							try {
								LoadExistingModule(name, display, false);
							}
							catch(Exception ex) {
								ShowSourceError("Error loading module: " + name + "\r\n" + ex.Message);
							}
						}
					}
					string content = startingText + sr.ReadToEnd();
					int designEnd = content.IndexOf("@EndOfDesignText@");
					p.pageDesignText = content.Substring(0, designEnd);
					if (ver <= 6.42)
						p.pageDesignText = frmDesign.FixCorruptedDesignText(p.pageDesignText);
					if (ver >= 6.4) {
						p.Text = content.Substring(designEnd + 19, content.Length - designEnd - 19);
					}
					else {
						p.Text = content.Substring(designEnd + 17, content.Length - designEnd - 17);
					}
					sr.Close();
					MenuFormRefresh();
					Other.Descriptions.RefreshControls(p);
					mnuRefresh_Click(null, null);
					RefreshTreeViewObjects(p, false);
					RefreshTreeViewObjects(p, true);
					needToSave = false;
					this.fileName = fileName;
					AddRecentFile(fileName);
					UpdateRecentFiles();
				}
			}
			catch (Exception ex) {
				this.fileName = "";
				ShowSourceError("Error loading file.\n\r" + ex.Message);
				textBox1.Enabled = true;
			}
			textBox1.Focus();
		}
		
		private CCodePage OpenOldFile(StreamReader sr, out float fileVersion) {
			fileVersion = float.Parse(sr.ReadLine(), CRunner.cul);
			int to = int.Parse(sr.ReadLine(), CRunner.cul);
			if (fileVersion >= float.Parse(CRunner.VERSION, CRunner.cul) + 0.1) {
				MessageBox.Show("This file is from a newer version and it may run improperly.\nPlease check www.basic4ppc.example for updates.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			}
			//Read Main module setings
			ArrayList formNames = new ArrayList();
			bool isMainModule = false;
			for (int i = 0; i <= to; i++) {
				string formName = sr.ReadLine();
				if (formName.ToLower(CRunner.cul) == "main") {
					isMainModule = true;
				}
				formNames.Add(formName);
			}
			if (isMainModule) {
				Form1.MainName = "MainModule";
			}
			else {
				Form1.MainName = "Main";
			}
			CCodePage p = CreateNewModule(Form1.MainName, true, true);
			p.alForms.AddRange(formNames);
			if (fileVersion < 6.4) {
				sr.ReadLine(); sr.ReadLine(); sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine(); sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
			}
			CRunner.screenX = int.Parse(sr.ReadLine(), CRunner.cul);
			CRunner.screenY = int.Parse(sr.ReadLine(), CRunner.cul);
			iconFile = sr.ReadLine();
			frmInclude.alDesktop.Clear();
			frmInclude.alDevice.Clear();
			htObjectsFields = new Dictionary<string,List<SProperties>>();
			htObjectsDescs = new Dictionary<string,Dictionary<string,string>>();
			addObjectsMenu.Enabled = false;
			if (fileVersion > 3.04) {
				int includeCount;
				includeCount = int.Parse(sr.ReadLine(), CRunner.cul);
				for (int i = 0; i < includeCount; i++) {
					frmInclude.alDesktop.Add(sr.ReadLine());
				}
				includeCount = int.Parse(sr.ReadLine(), CRunner.cul);
				for (int i = 0; i < includeCount; i++) {
					frmInclude.alDevice.Add(sr.ReadLine());
				}
				LoadAssembliesDescription();
				for (int objectCount = int.Parse(sr.ReadLine(), CRunner.cul), i = 0; i < objectCount; i++) {
					string objectLine = sr.ReadLine();
					int index = objectLine.IndexOf(':');
					AddUIObjects(objectLine.Substring(0, index), objectLine.Substring(index + 1), p);
				}
			}
			if (fileVersion >= 6.4) {
				for (int moduleCount = int.Parse(sr.ReadLine(), CRunner.cul), i = 0; i < moduleCount; i++) {
					string name = sr.ReadLine();
					bool display = sr.ReadLine() == "1";
					try {
						LoadExistingModule(name, display, false);
					}
					catch(Exception ex) {
						ShowSourceError("Error loading file.\n\r" + ex.Message);
					}
				}
			}
			return p;
		}
		#endregion
		#region mnuSaveAs
		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.FileName = null;
			saveFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			if (saveFileDialog1.ShowDialog() == DialogResult.Cancel) return;
			fileName = saveFileDialog1.FileName;
			CRunner.b4pDir = Path.GetDirectoryName(saveFileDialog1.FileName);
			SaveFile(fileName);
		}
		#endregion
		#region mnuNew
		private void NewFile() {
			RemoveModuleItems();
			MainName = "Main";
			fileName = "";
			CRunner.b4pDir = "";
			CRunner.screenX = 240;
			CRunner.screenY = 268;
			iconFile = "";
			
			htCodePages.Clear();
			CreateNewModule("Main", true, true);
			textBox1.Text = "Sub Globals\r\n 'Declare the global variables here.\r\n\r\nEnd Sub\r\n\r\nSub App_Start\r\n Form1.Show\r\nEnd Sub\r\n";
			frmInclude.alDesktop.Clear();
			frmInclude.alDevice.Clear();
			htObjectsDescs = new Dictionary<string,Dictionary<string,string>>();
			htObjectsFields = new Dictionary<string,List<SProperties>>();
			addObjectsMenu.MenuItems.Clear();
			addObjectsMenu.Enabled = false;
			removeObjectsMenu.MenuItems.Clear();
			removeObjectsMenu.Enabled = false;
			mnuRefresh_Click(null, null);
			needToSave = false;
			CCodePage.UpdateKeywordsListAfterAssembliesChange();
		}
		
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			if (SaveChanges()) return;
			NewFile();
			MenuFormRefresh();
		}

		#endregion

		#region SaveChanges
		private bool SaveChanges() {
			if (needToSave) {
				DialogResult dr = MessageBox.Show("Do you want to save changes?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dr == DialogResult.Yes) {
					mnuSave_Click(null, new System.EventArgs());
					return needToSave; // a cancelled or failed save stops the caller too
				}
				else if (dr == DialogResult.Cancel) {
					return true;
				}
			}
			return false;
		}
		#endregion

		#region ShowSourceError
		static public void ShowSourceError(string s) {
			MessageBox.Show("An error occurred.\r\n" + s, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
		#endregion

		#region mnuSmartHelp_Click
		private void mnuSmartHelp_Click(object sender, System.EventArgs e)
		{
			mnuSmartHelp.Checked = !mnuSmartHelp.Checked;
			smartHelp = mnuSmartHelp.Checked;
			Form1_Resize(null, null);
		}
		#endregion

		#region SaveINI , LoadINI
		private void SaveINI() {
			Dbasic.Other.INIList ini = new Dbasic.Other.INIList();
			try {
				ini.Add("SmartHelp", mnuSmartHelp.Checked);
				ini.Add("WordWrap", mnuWordWrap.Checked);
				ini.Add("CheckUnassigned", mnuCheckUnassigned.Checked);
				ini.Add("AutoSave", mnuAutoSave.Checked);
				ini.Add("FontSize", Math.Min(30F, textBox1.Font.Size));
				ini.Add("NumberOfRecentFiles", recentFiles.Count);
				for (int i = 1; i <= recentFiles.Count; i++) {
					ini.Add("RecentFile" + i.ToString(CRunner.cul), recentFiles[i - 1]);
				}
				Dbasic.Other.INIFile.Save(ini, Path.Combine(CReturnPath.AppPath(), INIFILE));
			}
			catch {
				ShowSourceError("Error saving ini file.");
			}
		}
		private void LoadINI() {
			try {
				if (File.Exists(Path.Combine(CReturnPath.AppPath(), INIFILE))) {
					IDictionary<string, string> section = Other.INIFile.Load(Path.Combine(CReturnPath.AppPath(), INIFILE));
					mnuSmartHelp.Checked = bool.Parse(section["SmartHelp"]);
					mnuWordWrap.Checked = !bool.Parse(section["WordWrap"]);
					mnuWordWrap_Click(null, null);
					mnuCheckUnassigned.Checked = bool.Parse(section["CheckUnassigned"]);
					mnuAutoSave.Checked = bool.Parse(section["AutoSave"]);
					textBox1.Font = new Font(textBox1.Font.Name, float.Parse(section["FontSize"], CRunner.cul), FontStyle.Regular);
					txtDesc.Font = textBox1.Font;
					for (int count = int.Parse(section["NumberOfRecentFiles"], CRunner.cul), j = 1; j <= count; j++) {
						AddRecentFile(section["RecentFile" + j.ToString(CRunner.cul)]);
					}
					UpdateRecentFiles();
				}
				else {
					throw (new Exception(""));
				}
			}
			catch {
				mnuAutoSave.Checked = true;
				mnuWordWrap.Checked = false;
				mnuWordWrap_Click(null, null);
				mnuCheckUnassigned.Checked = true;
				mnuSmartHelp.Checked = true;
			}
			smartHelp = mnuSmartHelp.Checked;
			Form1_Resize(null, null);
		}
		#endregion

		#region RecentFiles
		private void AddRecentFile(string fileName) {
			if (recentFiles.Contains(fileName)) {
				recentFiles.Remove(fileName);
			}
			recentFiles.Add(fileName);
			if (recentFiles.Count > 4) {
				recentFiles.RemoveAt(0);
			}
		}
		private void UpdateRecentFiles() {
			try {
				int i = menuItem1.MenuItems.IndexOf(menuItem9);
				while (menuItem1.MenuItems.Count > i + 1) {
					menuItem1.MenuItems.RemoveAt(menuItem1.MenuItems.Count - 1);
				}
				foreach (string fileName in recentFiles) {
					MenuItem rf = new MenuItem();
					rf.Text = Path.GetFileName(fileName);
					rf.Click += new EventHandler(mnuRecentFile_Click);
					menuItem1.MenuItems.Add(rf);
				}
			}
			catch {	}
		}
		private void mnuRecentFile_Click(object sender, System.EventArgs e) {
			try {
				MenuItem mi = (MenuItem)sender;
				int i = mi.Index - menuItem9.Index - 1; // the entries follow menuItem9 in recentFiles' order
				if (SaveChanges() == false) {
					OpenFile((string)recentFiles[i]);
				}
			}
			catch {
				MessageBox.Show("Error loading file", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion
		
		#region Form1_Closing
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (needToSave) {
				DialogResult dr = MessageBox.Show("Save changes before closing?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dr == DialogResult.Yes) {
					mnuSave_Click(null, new System.EventArgs());
					e.Cancel = needToSave;
				}
				else if (dr == DialogResult.Cancel) {
					e.Cancel = true;
				}
			}
			SaveINI();
		}
		#endregion
		
		#region Form1_Load
		private void Form1_Load(object sender, System.EventArgs e) {
			sipTimer.Interval = 5;
			sipTimer.Tick += new EventHandler(sipTimer_Tick);
			
			CRishum r = new CRishum(this);
			if (!girsaMelea && r.BdokTaarih() == Dbasic.CRishum.RegisterResult.UnregisteredExpired) {
				MessageBox.Show("Trial period is over.\r\nPlease purchase Basic4ppc at " + purchaseURL, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				menuItem1.Enabled = false;
				mnuDesign.Enabled = false;
			}
			if (commandLineFile.Length > 0 && Path.GetExtension(commandLineFile).ToLower(CRunner.cul) == ".sbp") {
				OpenFile(commandLineFile);
				textBox1.Focus();
			}
		}
		#endregion

		#region textBox1_TextChanged
		private void textBox1_TextChanged(object sender, System.EventArgs e){
			if (!switchingPages) {
				currentPage.TextChanged = true;
				needToSave = true;
			}
		}
		#endregion
		
		#region unTabToolStripMenuItem_Click
		private void mnuUnTab_Click(object sender, System.EventArgs e) {
			string s = textBox1.Text;
			try {
				textBox1.Enabled = false;
				int i = textBox1.Text.IndexOf("\r\n\t");
				while (i > -1) {
					if (i > s.Length - 2) break;
					int j = i + 3;
					for (; j < s.Length && s[j] == '\t'; j++) {
					}
					s = s.Remove(i + 2 , j - 2 - i).Insert(i + 2, new string(' ', j - 2 - i));
					i = s.IndexOf("\r\n\t", i + 1);
				}
			}
			catch {
			}
			finally {
				textBox1.Text = s;
				textBox1.Enabled = true;
				textBox1.Focus();
			}
		}
		#endregion
		
		#region mnuComponents_Click
		private void mnuComponents_Click(object sender, System.EventArgs e) {
			if (CRunner.b4pDir == "") {
				ShowSourceError("Please save source code first.");
				return;
			}
			frmInclude includeForm = new frmInclude(this);
			includeForm.ShowDialog();
			LoadAssembliesDescription();
			foreach (DictionaryEntry di in htCodePages) {
				CCodePage page = (CCodePage)di.Value;
				string[] objectNames = new string[page.htObjects.Count];
				ICollection keys = page.htObjects.Keys;
				keys.CopyTo(objectNames, 0);
				foreach (string obj in objectNames) {
					ObjectsUI objUi = page.htObjects[obj];
					AddUIObjects(objUi.UpperCaseName, objUi.className, page);
				}
			}
		}
		#endregion

		private void Form1_GotFocus(object sender, System.EventArgs e) {
			textBox1.Focus();
		}

		#region Sip related
		void sip_EnabledChanged(object sender, EventArgs e) {
			Form1_Resize(null, null);
			if (sip.Enabled && Visible) {
				sipStart = textBox1.SelectionStart;
				sipLength = textBox1.SelectionLength;
				Other.Descriptions.SendKeys((int)Keys.Right);
				Other.Descriptions.SendKeys((int)Keys.Left);
				sipTimer.Enabled = true;
			}
		}
		private void sipTimer_Tick(object sender, System.EventArgs e) {
			sipTimer.Enabled = false;
			try {
				textBox1.SelectionStart = sipStart;
				textBox1.SelectionLength = sipLength;
			}
			catch {}
		}
		#endregion
		private void SetScales() {
			Graphics g = this.CreateGraphics();
			CRunner.scaleX = ((double)g.DpiX) / 96d;
			CRunner.scaleY = ((double)g.DpiY) / 96d;
			CRunner.fixX = 1;
			CRunner.fixY = 1;
			g.Dispose();
			if (CRunner.scaleX != 1 || CRunner.scaleY != 1) {
				foreach (Control c in this.Controls) {
					Dbasic.frmDesign.ScaleControls(c);
				}
				foreach (Control c in pnlInput.Controls) {
					Dbasic.frmDesign.ScaleControls(c);
				}
				foreach (Control c in pnlFind.Controls) {
					Dbasic.frmDesign.ScaleControls(c);
				}
			}
			Thread.SetData(Thread.GetNamedDataSlot("fixX"), CRunner.fixX);
			Thread.SetData(Thread.GetNamedDataSlot("fixY"), CRunner.fixY);
			Thread.SetData(Thread.GetNamedDataSlot("scaleX"), CRunner.scaleX);
			Thread.SetData(Thread.GetNamedDataSlot("scaleY"), CRunner.scaleY);
			Thread.SetData(Thread.GetNamedDataSlot("cPPC"), true);
			Thread.SetData(Thread.GetNamedDataSlot("optimized"), false);
			Thread.SetData(Thread.GetNamedDataSlot("version"), double.Parse(CRunner.VERSION, CRunner.cul));
		}
		#region Resize
		private void Form1_Resize(object sender, System.EventArgs e) {
			if (CRunner.scaleX == 0d) { //init scaling based on environment dpi
				SetScales();
			}
			int screenX = Screen.PrimaryScreen.Bounds.Width;
			int screenY = Screen.PrimaryScreen.Bounds.Height;
			textBox1.Width = screenX;
			txtDesc.Width = screenX;
			double real_height = (52d * CRunner.scaleY);
			int sipHeight = 0;
			if (sip.Enabled) {
				sipHeight = sip.Bounds.Height;
			}
			if (smartHelp == false && pnlFind.Visible == false) {
				textBox1.Height = (int)(screenY - real_height - sipHeight);
				txtDesc.Visible = false;
			}
			else {
				if (pnlFind.Visible) {
					btnFindClose.Top = 1;
					btnFindClose.Left = pnlFind.Width - btnFindClose.Width - 1;
					txtDesc.Visible = false;
				}
				else {
					txtDesc.Visible = true;
				}
				textBox1.Height = (int)(screenY - real_height - sipHeight - txtDesc.Height);
			}
			txtDesc.Top = textBox1.Height;
			pnlFind.Size = txtDesc.Size;
			pnlFind.Location = txtDesc.Location;
		}
		#endregion

		#region mnuKeywords_Click
		private void mnuKeywords_Click(object sender, System.EventArgs e)
		{
			frmHelp f = new frmHelp("Keywords.txt", this);
			f.ShowDialog();
			f.Dispose();
		}
		#endregion
		#region mnuControls_Click
		private void mnuControls_Click(object sender, System.EventArgs e)
		{
			frmHelp f = new frmHelp("Controls.txt", this);
			f.ShowDialog();
			f.Dispose();
		}
		#endregion
		#region mnuGeneral_Click
		private void mnuGeneral_Click(object sender, System.EventArgs e)
		{
			frmHelp f = new frmHelp("General.txt", this);
			f.ShowDialog();
			f.Dispose();
		}
		#endregion
		#region LoadAssembliesDescription
		private void LoadAssembliesDescription() {
			string loadingFile = "";
			try {
				htObjectsDescs.Clear();
				htObjectsFields.Clear();
				addObjectsMenu.MenuItems.Clear();
				foreach (string f in frmInclude.alDevice) {
					if (Path.GetExtension(f).ToLower(CRunner.cul) != ".dll") {
						continue;
					}
					loadingFile = f;
					Assembly a = Assembly.LoadFrom(Path.Combine(CRunner.b4pDir, f));
					foreach (Type t in a.GetTypes()) {
						if (t.Name.StartsWith("_")) continue;
						Hashtable htMethods = new Hashtable();
						List<SProperties> _fields = new List<SProperties>();
						Dictionary<string, string> _desc = new Dictionary<string, string>();
						int i = 1;
						foreach (ConstructorInfo ci in t.GetConstructors(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)) {
							string ctorName = "New" + i.ToString(CRunner.cul);
							htMethods.Add(ctorName, null);
							if (ci.GetParameters().Length > 0) {
								string desc = ctorName.ToUpper(CRunner.cul) + " (";
								foreach (ParameterInfo pi in ci.GetParameters()) {
									int lastDot = pi.ParameterType.ToString().LastIndexOf('.');
									if (lastDot > -1) {
										desc = desc + pi.Name + " As " + pi.ParameterType.ToString().Substring(lastDot + 1) + ", ";
									}
									else {
										desc = desc + pi.Name + " As " + pi.ParameterType.ToString() + ", ";
									}
								}
								desc = desc.Remove(desc.Length - 2, 2);
								desc = desc + ")";
								_desc.Add(ctorName.ToLower(CRunner.cul), desc);
								_fields.Add(new SProperties(ctorName + "() [M]", ctorName.ToLower(CRunner.cul)));
							}
							else {
								_fields.Add(new SProperties(ctorName + " [M]", ctorName.ToLower(CRunner.cul)));
							}
							i++;
						}
						foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)) {
							if (mi.Name.StartsWith("get") || mi.Name.StartsWith("set") || mi.Name.StartsWith("add") || mi.Name.StartsWith("remove")
								|| mi.Name == "Equals" || mi.Name == "GetHashCode" || mi.Name == "GetType" || mi.Name == "Dispose") continue;
							string methodName = mi.Name;
							if (htMethods.Contains(methodName)) {
								int x = 2;
								for (; x < 100; x++) {
									if (!htMethods.Contains(methodName + x.ToString(CRunner.cul))) break;
								}
								methodName = methodName + x.ToString(CRunner.cul);
							}
							htMethods.Add(methodName, null);
							if (mi.GetParameters().Length > 0) {
								string desc = methodName.ToUpper(CRunner.cul) + " (";
								foreach (ParameterInfo pi in mi.GetParameters()) {
									int lastDot = pi.ParameterType.ToString().LastIndexOf('.');
									if (lastDot > -1) {
										desc = desc + pi.Name + " As " + pi.ParameterType.ToString().Substring(lastDot + 1) + ", ";
									}
									else {
										desc = desc + pi.Name + " As " + pi.ParameterType.ToString() + ", ";
									}
								}
								desc = desc.Remove(desc.Length - 2, 2);
								if (mi.ReturnType.ToString() == "System.Void") {
									desc = desc + ")";
								}
								else {
									int lastDot = mi.ReturnType.ToString().LastIndexOf('.');
									if (lastDot > -1) {
										desc = desc + ") As " + mi.ReturnType.ToString().Substring(lastDot + 1);
									}
									else {
										desc = desc + ") As " + mi.ReturnType.ToString();
									}
								}
								_desc.Add(methodName.ToLower(CRunner.cul), desc);
								_fields.Add(new SProperties(methodName + "() [M]", methodName.ToLower(CRunner.cul)));
							}
							else {
								_fields.Add(new SProperties(methodName + " [M]", methodName.ToLower(CRunner.cul)));
							}
						}
						foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)) {
							if (pi.CanRead && pi.CanWrite) {
								_fields.Add(new SProperties(pi.Name + " [I/O]", pi.Name.ToLower(CRunner.cul)));
							}
							else if (pi.CanRead) {
								_fields.Add(new SProperties(pi.Name + " [O]", pi.Name.ToLower(CRunner.cul)));
							}
							else {
								_fields.Add(new SProperties(pi.Name + " [I]", pi.Name.ToLower(CRunner.cul)));
							}
						}
						foreach (FieldInfo fi in t.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)) {
							string fieldName = fi.Name.ToLower(CRunner.cul);
							if (fieldName == "b4p_autoscale") {
								continue;
							}
							_fields.Add(new SProperties(fi.Name + " [I/O]", fieldName));
						}
						MenuItem typeItem = new MenuItem();
						typeItem.Text = t.Name;
						typeItem.Click += new EventHandler(AddObjectMenu_Click);
						addObjectsMenu.MenuItems.Add(typeItem);
						_fields.Add(new SProperties("Dispose [M]", "dispose"));

						_fields.Sort();
						htObjectsFields.Add(t.Name.ToLower(CRunner.cul), _fields);
						htObjectsDescs.Add(t.Name.ToLower(CRunner.cul), _desc);
						addObjectsMenu.Enabled = true;
					}
				}
			}
			catch (Exception ex) {
				if (Environment.Version.Major == 1) {
					Form1.ShowSourceError("Cannot load " + loadingFile + ".\r\nIt may be a .Net 2.0 library.\r\nInstalling .Net Compact Framework 2.0 may solve this problem.");
				}
				else {
					Form1.ShowSourceError(ex.Message);
				}
			}
		}
		private void AddObjectMenu_Click(object sender, System.EventArgs e) {
			MenuItem mi = (MenuItem)sender;
			mnuObjectPressed = mi.Text;
			lblInput.Text = "Object name:";
			txtInput.Text = "";
			pnlInput.Visible = true;
			txtInput.Focus();
		}
		#endregion

		#region mnuCommandLine_Click
		private void mnuCommandLine_Click(object sender, System.EventArgs e) {
			lblInput.Text = "Command line:";
			txtInput.Text = commandLine;
			pnlInput.Visible = true;
			txtInput.Focus();
		}
		#endregion
		#region mnuFontSize_Click
		private void mnuFontSize_Click(object sender, System.EventArgs e) {
			lblInput.Text = "Font size:";
			txtInput.Text = textBox1.Font.Size.ToString(CRunner.cul);
			pnlInput.Visible = true;
			txtInput.Focus();
		}
		#endregion
		#region btnCloseInput_Click
		private void btnCloseInput_Click(object sender, System.EventArgs e) {
			string val;
			switch (lblInput.Text) {
				case "Object name:":
					val = txtInput.Text;
					if (val == "") {
						pnlInput.Visible = false;
						return;
					}
					if (currentPage.htObjects.ContainsKey(val.ToLower(CRunner.cul)) || currentPage.htIControls.ContainsKey(val.ToLower(CRunner.cul))) {
						ShowSourceError("Name already exists.");
						return;
					}
					AddUIObjects(val, mnuObjectPressed, currentPage);
					RefreshTreeViewObjects(currentPage, false);
					RefreshTreeViewObjects(currentPage, true);
					needToSave = true;
					break;
				case "Command line:":
					commandLine = txtInput.Text;
					break;
				case "Font size:":
					try {
						float f = float.Parse(txtInput.Text, CRunner.cul);
						if (f > 30f) throw(new Exception(""));
						textBox1.Font = new Font(textBox1.Font.Name, f, FontStyle.Regular);
						txtDesc.Font = textBox1.Font;
					}
					catch {
						ShowSourceError("Invalid value.");
					}
					break;
				case "Module name:":
					AddNewModulePart2(txtInput.Text);
					break;
				case "Module name: ":
					if (!AddNewModulePart2(txtInput.Text)) break;
					mnuAddFormToThisModule(null, null);
					break;
				default:
					ShowSourceError("Unknown error.");
					break;
			}
			pnlInput.Visible = false;
		}
		#endregion
		#region AddUIObjects , RemoveUIObjects
		private bool AddUIObjects(string objectName, string className, CCodePage page) {
			ObjectsUI o = new ObjectsUI();
			htObjectsDescs.TryGetValue(className.ToLower(CRunner.cul), out o.desc);
			htObjectsFields.TryGetValue(className.ToLower(CRunner.cul), out o.fields);
			o.UpperCaseName = objectName;
			o.className = className;
			page.htObjects[objectName.ToLower(CRunner.cul)] = o;
			return (o.fields != null);
		}
		private void RefreshTreeViewObjects(CCodePage page, bool onlyMenuItems) {
			if (onlyMenuItems) {
				removeObjectsMenu.MenuItems.Clear();
			}
			else {
				page.intellipromptObjects.Clear();
			}
			ArrayList al = new ArrayList(page.htObjects.Keys);
			al.Sort();
			foreach (string s in al) {
				if (onlyMenuItems) {
					MenuItem mi = new MenuItem();
					mi.Text = s;
					mi.Click += new System.EventHandler(this.MnuRemoveObjects_Click);
					removeObjectsMenu.MenuItems.Add(mi);
				}
				else {
					page.intellipromptObjects.Add(s);
				}
			}
			if (onlyMenuItems) {
				if (removeObjectsMenu.MenuItems.Count > 0) {
					removeObjectsMenu.Enabled = true;
				}
				else {
					removeObjectsMenu.Enabled = false;
				}
			}
			else {
				Other.Descriptions.RefreshPageCtxtMenus(page);
			}
		}
		private void MnuRemoveObjects_Click(object sender, System.EventArgs e) {
			currentPage.htObjects.Remove(((MenuItem)sender).Text);
			RefreshTreeViewObjects(currentPage, false);
			RefreshTreeViewObjects(currentPage, true);
			needToSave = true;
		}
		#endregion

		#region AutoSave_CheckUnassigned_WordWrap_Click
		private void mnuAutoSave_Click(object sender, System.EventArgs e) {
			mnuAutoSave.Checked = !mnuAutoSave.Checked;
		}
		private void mnuCheckUnassigned_Click(object sender, System.EventArgs e) {
			mnuCheckUnassigned.Checked = !mnuCheckUnassigned.Checked;
		}
		#endregion

		private void mnuWordWrap_Click(object sender, System.EventArgs e) {
			mnuWordWrap.Checked = !mnuWordWrap.Checked;
			textBox1.WordWrap = mnuWordWrap.Checked;
			if (textBox1.WordWrap == false) {
				textBox1.ScrollBars = ScrollBars.Both;
			}
			else {
				textBox1.ScrollBars = ScrollBars.Vertical;
			}
		}

		public void SwitchTab(CCodePage to) {
			if (to == currentPage) return;
			switchingPages = true;
			if (currentPage != null) {
				currentPage.menu.Text = currentPage.name;
				currentPage.doc = textBox1.Text;
			}
			textBox1.Text = to.doc;
			currentPage = to;
			to.menu.Text = to.name.ToUpper(CRunner.cul);
			MenuFormRefresh();
			RefreshTreeViewObjects(to, true);
			if (to.name == MainName) {
				mnuRemoveModule.Enabled = false;
			}
			else {
				mnuRemoveModule.Enabled = true;
			}
			textBox1.Focus();
			switchingPages = false;
		}

		#region Create, Remove, Load and Save Module
		CCodePage CreateNewModule(string name, bool addToTBC, bool switchTo) {
			CCodePage page = new CCodePage(name, this);
			MenuItem mi = new MenuItem();
			mi.Text = page.name;
			mnuModulesList.MenuItems.Add(mi);
			page.menu = mi;
			htCodePages.Add(page.nameToLower, page);
			page.pageDesignText =
				"Sub designer\r\n" +
				"end sub\r\n";
			if (switchTo) {
				SwitchTab(page);
			}
			return page;
		}
		void RemoveModuleItems() {
			int start = mnuModulesList.MenuItems.IndexOf(mnuModulesSeparator);
			for (int i = mnuModulesList.MenuItems.Count - 1; i > start; i--) {
				mnuModulesList.MenuItems.RemoveAt(i);
			}
		}
		CCodePage LoadExistingModule(string name, bool addToTBC, bool switchTo) {
			CCodePage p = null;
			using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, name + ".bas"), Encoding.UTF8)) {
				p = CreateNewModule(name, addToTBC, false);
				try {
					if (addToTBC) {
						p.shouldBeDisplayedOnDesktop = "1";
					}
					else {
						p.shouldBeDisplayedOnDesktop = "0";
					}
					string startingText;
					IDictionary<string, string> section = Other.INIFile.Load(sr, out startingText);
					if (section.Count == 0) { //old file version
						LoadOldExistingModule(p, sr);
						startingText = "";
					}
					else {
						float ver = float.Parse(section["Version"], CRunner.cul);
						if (ver >= float.Parse(CRunner.VERSION, CRunner.cul) + 0.1) {
							MessageBox.Show("This module is from a newer version and it may run improperly.\nPlease check www.basic4ppc.example for updates.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
						}
						for (int count = int.Parse(section["NumberOfForms"], CRunner.cul), i = 1; i <= count; i++) {
							p.alForms.Add(section["Form" + i.ToString(CRunner.cul)]);
						}
						int objectCount = int.Parse(section["NumberOfObjects"], CRunner.cul);
						ArrayList warningNames = new ArrayList(2);
						for (int i = 1, to = objectCount; i <= to; i++) {
							string objectLine = section["Object" + i.ToString(CRunner.cul)];
							int index = objectLine.IndexOf(':');
							if (!AddUIObjects(objectLine.Substring(0, index), objectLine.Substring(index + 1), p)) {
								warningNames.Add(objectLine);
							}
						}
						if (warningNames.Count > 0) {
							string message = "One or more libraries are missing.\nNo references were found to the following objects:";
							foreach (string s in warningNames) {
								message = message + "\n" + s;
							}
							ShowSourceError(message);
						}
					}
					{
						string content = startingText + sr.ReadToEnd();
						int designEnd = content.IndexOf("@EndOfDesignText@");
						p.pageDesignText = content.Substring(0, designEnd);
						p.Text = content.Substring(designEnd + 19, content.Length - designEnd - 19);
						Other.Descriptions.RefreshControls(p);
						RefreshTreeViewObjects(p, false);
						if (switchTo) {
							SwitchTab(p);
						}
					}
				}
				catch {
					// a page that did not load is not kept, so a save does not write it over the file
					htCodePages.Remove(p.nameToLower);
					mnuModulesList.MenuItems.Remove(p.menu);
					throw;
				}
			}
			return p;
		}
		void LoadOldExistingModule(CCodePage p, StreamReader sr) {
			int i, to;
			string line;
			float ver = float.Parse(sr.ReadLine(), CRunner.cul);
			to = int.Parse(sr.ReadLine(), CRunner.cul);
			if (ver >= float.Parse(CRunner.VERSION, CRunner.cul) + 0.1) {
				MessageBox.Show("This module is from a newer version and it may run improperly.\nPlease check www.basic4ppc.example for updates.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			}
			for (i = 0; i <= to; i++) {
				line = sr.ReadLine();
				p.alForms.Add(line);
			}
			int objectCount = int.Parse(sr.ReadLine(), CRunner.cul);
			ArrayList warningNames = new ArrayList(2);
			for (i = 0; i < objectCount; i++) {
				line = sr.ReadLine();
				int index = line.IndexOf(':');
				if (!AddUIObjects(line.Substring(0, index), line.Substring(index + 1), p)) {
					warningNames.Add(line);
				}
			}
			if (warningNames.Count > 0) {
				string message = "One or more libraries are missing.\nNo references were found to the following objects:";
				foreach (string s in warningNames) {
					message = message + "\n" + s;
				}
				ShowSourceError(message);
			}
		}
		void SaveModule(string file, CCodePage page) {
			using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8)) {
				sw.WriteLine("version");
				sw.WriteLine(CRunner.VERSION);
				sw.WriteLine((page.alForms.Count - 1).ToString(CRunner.cul));
				foreach (string s in page.alForms) {
					sw.WriteLine(s);
				}
				sw.WriteLine(page.htObjects.Count.ToString(CRunner.cul));
				foreach (KeyValuePair<string, ObjectsUI> kvp in page.htObjects) {
					sw.WriteLine(kvp.Value.UpperCaseName + ":" + kvp.Value.className);
				}

				sw.Write(page.pageDesignText);
				sw.Write("@EndOfDesignText@\r\n");
				sw.Write(page.Text);
			}
		}
		#endregion

		#region mnuAddNewModule_Click , AddNewModule(bool) , AddNewModulePart2 , mnuRemoveModule_Click
		private void mnuAddNewModule_Click(object sender, System.EventArgs e) {
			AddNewModule(false);
		}
		void AddNewModule(bool fromAddFormToNewModule) {
			if (CRunner.b4pDir == "") {
				ShowSourceError("Please save source code first.");
				return;
			}
			if (fromAddFormToNewModule) {
				lblInput.Text = "Module name: ";
			}
			else {
				lblInput.Text = "Module name:";
			}
			txtInput.Text = "";
			pnlInput.Visible = true;
			txtInput.Focus();
		}
		bool AddNewModulePart2(string val) {
			if (val != "") {
				if (File.Exists(Path.Combine(CRunner.b4pDir, val + ".bas"))) {
					ShowSourceError("A module file with this name already exists.");
					return false;
				}
				if (ValidateModuleName(val) == false) {
					ShowSourceError("Invalid value.");
					return false;
				}
				needToSave = true;
				CCodePage p = CreateNewModule(val, true, true);
				p.Text = "Sub Globals\r\n 'Declare the global variables here.\r\n\r\nEnd Sub";
				mnuRefresh_Click(null, null);
				return true;
			}
			return false;
		}

		private void mnuRemoveModule_Click(object sender, System.EventArgs e) {
			DialogResult dr = MessageBox.Show("Do you want to remove this module?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (dr == DialogResult.Yes) {
				htCodePages.Remove(currentPage.nameToLower);
				mnuModulesList.MenuItems.Remove(currentPage.menu);
				SwitchTab((CCodePage)htCodePages[MainName.ToLower(CRunner.cul)]);
				needToSave = true;
			}
		}
		//Only letters and numbers are allowed after the first character.
		internal bool ValidateModuleName(string val) {
			for (int i = 0; i < val.Length; i++) {
				if (!Char.IsLetter(val[i])) {
					if (i <= 0 || !Char.IsLetterOrDigit(val[i])) {
						return false;
					}
				}
			}
			if (htCodePages.Contains(val.ToLower(CRunner.cul))) {
				return false;
			}
			return true;
		}
		#endregion

		private void mnuAddExistingModule_Click(object sender, System.EventArgs e)
		{
			if (CRunner.b4pDir == "") {
				ShowSourceError("Please save source code first.");
				return;
			}
			openFileDialog1.Filter = "Basic4ppc Modules|*.bas";
			if (openFileDialog1.ShowDialog() == DialogResult.Cancel) return;
			string name = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
			if (htCodePages.Contains(name.ToLower(CRunner.cul))) {
				ShowSourceError("A module with this name already exists.");
				return;
			}
			try {
				if (Path.GetDirectoryName(openFileDialog1.FileName) != CRunner.b4pDir) {
					if (File.Exists(Path.Combine(CRunner.b4pDir, Path.GetFileName(openFileDialog1.FileName)))) {
						DialogResult dr = MessageBox.Show("A module with the same name already exists.\nDo you want to overwrite it?", "Basic4ppc", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
						if (dr != DialogResult.Yes) {
							return;
						}
					}
					File.Copy(openFileDialog1.FileName, Path.Combine(CRunner.b4pDir, Path.GetFileName(openFileDialog1.FileName)), true);
					MessageBox.Show("File was copied to the application directory.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				}
				LoadExistingModule(name, true, true);
				needToSave = true;
				mnuRefresh_Click(null, null);
			}
			catch (Exception ex) {
				ShowSourceError(ex.Message);
			}
		}

		private void mnuAddFormToNewModule(object sender, System.EventArgs e) {
			AddNewModule(true);
		}
		private void mnuAddFormToThisModule(object sender, System.EventArgs e) {
			try{
				if (frmDesign == null) {
					frmDesign = new frmDesign();
				}
				frmDesign.Initialize(this, currentPage, null);
				frmDesign.Show();
			}catch(Exception ex){Form1.ShowSourceError(ex.Message.ToString(CRunner.cul));}
		}

		#region mnuFind
		private void mnuFind_Click(object sender, System.EventArgs e) {
			pnlFind.Visible = !pnlFind.Visible;
			Form1_Resize(null, null);
		}
		private void btnFind_Click(object sender, System.EventArgs e) {
			if (textBox1.SelectionStart < 0 || txtFind.Text.Length == 0) return;
			string lowValue = txtFind.Text.ToLower(CRunner.cul);
			int si = textBox1.SelectionStart;
			string text = textBox1.Text.ToLower(CRunner.cul);
			int i = si + 1 <= text.Length ? text.IndexOf(lowValue, si + 1) : -1;
			if (i <= -1) {
				i = text.IndexOf(lowValue, 0);
				if (i <= -1) {
					return;
				}
			}
			textBox1.SelectionStart = i;
			textBox1.SelectionLength = lowValue.Length;
			textBox1.ScrollToCaret();
			textBox1.Focus();
		}
		private void btnFindClose_Click(object sender, System.EventArgs e) {
			pnlFind.Visible = false;
			Form1_Resize(null, null);
		}
		#endregion

		private void mnuOK_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
