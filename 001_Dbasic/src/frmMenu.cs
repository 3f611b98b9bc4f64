/*
 * Lets the user edit a form's menu as a tree before it is written back to the designer's menu
 * text. The constructor parses frmDesign.menuText into CDesignMenu nodes under a single Root node
 * that stands for the form. The edit fields show one item at a time, and lastSelected records
 * which node they belong to, so its values are saved whenever the selection moves. Closing writes
 * the whole tree into a fresh menuText, parents before children, and cancels the close if two
 * items share a name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Dbasic.DesignControls;
namespace Dbasic
{
	public class frmMenu : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		public System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnChangeParent;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.CheckBox chkChecked;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.MenuItem mnuEvent;
		private System.Windows.Forms.Button btnAdd;
		/// <summary>
		/// Node whose values are shown in the edit fields. It is null while Root is selected and
		/// after a delete.
		/// </summary>
		private CDesignMenu lastSelected = null;
        private frmDesign frmDesign;
        private Form1 form1;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.tree = new System.Windows.Forms.TreeView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.txtText = new System.Windows.Forms.TextBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnChangeParent = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.chkChecked = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.mnuEvent = new System.Windows.Forms.MenuItem();
            // 
            // tree
            // 
            this.tree.ImageIndex = -1;
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Root");
            this.tree.Nodes.Add(treeNode1);
            this.tree.SelectedImageIndex = -1;
            this.tree.Size = new System.Drawing.Size(168, 136);
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(172, 64);
            this.btnAdd.Size = new System.Drawing.Size(64, 24);
            this.btnAdd.Text = "Add New";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuEvent);
            // 
            // txtText
            // 
            this.txtText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.txtText.Location = new System.Drawing.Point(48, 160);
            this.txtText.Size = new System.Drawing.Size(88, 24);
            this.txtText.Text = "";
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(180, 8);
            this.btnUp.Size = new System.Drawing.Size(48, 24);
            this.btnUp.Text = "Up";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(180, 32);
            this.btnDown.Size = new System.Drawing.Size(48, 24);
            this.btnDown.Text = "Down";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnChangeParent
            // 
            this.btnChangeParent.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnChangeParent.Location = new System.Drawing.Point(140, 136);
            this.btnChangeParent.Size = new System.Drawing.Size(96, 24);
            this.btnChangeParent.Text = "Change Parent";
            this.btnChangeParent.Click += new System.EventHandler(this.btnChangeParent_Click);
            // 
            // txtName
            // 
            this.txtName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.txtName.Location = new System.Drawing.Point(48, 136);
            this.txtName.Size = new System.Drawing.Size(88, 24);
            this.txtName.Text = "";
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(172, 92);
            this.chkEnabled.Size = new System.Drawing.Size(64, 20);
            this.chkEnabled.Text = "Enabled";
            // 
            // chkChecked
            // 
            this.chkChecked.Location = new System.Drawing.Point(172, 112);
            this.chkChecked.Size = new System.Drawing.Size(68, 20);
            this.chkChecked.Text = "Checked";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 136);
            this.label1.Size = new System.Drawing.Size(44, 24);
            this.label1.Text = "Name";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 160);
            this.label2.Size = new System.Drawing.Size(44, 24);
            this.label2.Text = "Text";
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnDelete.Location = new System.Drawing.Point(140, 160);
            this.btnDelete.Size = new System.Drawing.Size(96, 24);
            this.btnDelete.Text = "Delete Node";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // mnuEvent
            // 
            this.mnuEvent.Text = "Create Click Event";
            this.mnuEvent.Click += new System.EventHandler(this.mnuEvent_Click);
            // 
            // frmMenu
            // 
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkChecked);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnChangeParent);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tree);
            this.Menu = mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Menu Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMenu_Closing);
        }
        /// <summary>
        /// A node taken out by Change Parent and waiting to be placed, together with its old parent
        /// and position.
        /// </summary>
        TreeNode cutNode = null, cutParent = null;
        int cutIndex;

		public frmMenu(frmDesign frmDesign, Form1 form1)
		{
			InitializeComponent();

            this.frmDesign = frmDesign;
            this.form1 = form1;

			if (frmDesign.menuText.Length>0)
			{
				LoadMenu();               
			}
			// Selecting Root leaves lastSelected null, so the first real selection saves nothing.
			tree.SelectedNode = tree.Nodes[0];
            
            //if resolution is different from 320x240
            //then all controls must be reesized/repositioned
            if (CRunner.scaleX != 1 || CRunner.scaleY != 1)
			{
				foreach (Control c in this.Controls)
					frmDesign.ScaleControls(c);
			}
        }

		void LoadMenu()
		{
            Hashtable ht = new Hashtable();
            string s = frmDesign.menuText.ToString();
            // Each "\naddmenuitem" entry's argument text is taken from just after the next "(" to
            // the next ")@". Items must come after their parent, because the parent is looked up
            // in ht, which holds only items already loaded.
            int p = s.IndexOf("\naddmenuitem", 0);
            while (p > -1)
            {
                int p1 = s.IndexOf("(", p + 1);
                int p2 = s.IndexOf(")@", p1 + 1);
                AddFromString(s.Substring(p1 + 1, p2 - p1 - 1), ht);
                p = s.IndexOf("\naddmenuitem(", p + 5);
            }
			tree.ExpandAll();
        }
		private void AddFromString(string s, Hashtable htMenu)
		{
            CDesignMenu mnu = new CDesignMenu(frmDesign);
            string parent, name, text;
            bool enabled, _checked;
            CBuildDesigner.MenuGetProperties(s, out parent, out name, out text, out enabled, out _checked);

			mnu.myName = name;
			mnu.Text = text;
            mnu.myEnabled = enabled;
            mnu.myChecked = _checked;

			// An item whose parent is the form goes directly under Root. Otherwise its parent is
			// found by lowercase name among the items loaded so far.
			if (frmDesign.name.ToLower(CRunner.cul) == parent)
				tree.Nodes[0].Nodes.Add(mnu);
			else
				((CDesignMenu)htMenu[parent.ToLower(CRunner.cul)]).Nodes.Add(mnu);
				
			// Hashtable.Add throws if two loaded items share a name, ignoring case.
			htMenu.Add(mnu.myName.ToLower(CRunner.cul), mnu);
		}
		/// <summary>
		/// Tries name1, name2 and so on, and returns the first candidate whose lowercase form is
		/// neither a designer name nor any menu item in the tree. For example, with Menu1 and Menu2
		/// taken it returns "Menu3". In a do-while, continue jumps to the condition, so the loop
		/// moves on to the next number.
		/// </summary>
		string NextAvailableName(string name)
		{
			int n = 0;
			bool found = false;
			do
			{
				n++;

				found = false;
				string candidate = (name + n.ToString(CRunner.cul)).ToLower(CRunner.cul);
				if (frmDesign.htNames.Contains(candidate))
				{
					found = true;
					continue;
				}
				foreach (CDesignMenu mnu in tree.Nodes[0].Nodes)
				{
					if (NameExists(mnu, candidate))
					{
						found = true;
						break;
					}
				}
			} while(found);
			return name + n.ToString(CRunner.cul);
		}
		/// <summary>
		/// Searches the item and all its descendants; name must already be lowercase, since only
		/// the item names are lowered.
		/// </summary>
		bool NameExists(CDesignMenu menu, string name)
		{
			if (menu.myName.ToLower(CRunner.cul) == name)
				return true;
			
			bool b = false;
			foreach (CDesignMenu mnu in menu.Nodes)
			{
				b |= NameExists(mnu, name);
			}
			return b;
		}
		/// <summary>
		/// The new item goes under the selected node, so selecting Root adds a top-level item and
		/// selecting an item adds a submenu entry.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			CDesignMenu mnu = new CDesignMenu(frmDesign);
			mnu.Text = NextAvailableName("Menu");
			mnu.myName = mnu.Text;
			mnu.myEnabled = true;
			tree.SelectedNode.Nodes.Add(mnu);
			tree.SelectedNode.Expand();
			tree.Focus();
		}
		/// <summary>
		/// The previous item's fields are saved before the new item is shown. Root has no editable
		/// fields.
		/// </summary>
		private void tree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            if (closing) //if form is closing stop processing the events
                return;
			if (lastSelected!=null) //save data in last selected menu
				SaveItem();
			if (tree.SelectedNode.Parent!=null)
			{
				ShowItem();
				lastSelected = (CDesignMenu)tree.SelectedNode;
			}
			else
				lastSelected = null;
		}
		/// <summary>
		/// Checked and enabled are stored before CheckName. If CheckName throws, those two values
		/// are kept but name and text stay unchanged, and the error is shown.
		/// </summary>
		void SaveItem()
		{
            try
            {
                //save checked and enabled properties
                lastSelected.myChecked = chkChecked.Checked;
                lastSelected.myEnabled = chkEnabled.Checked;
                //check if name contains allowed characters and check if name exists
                frmDesign.CheckName(txtName.Text.ToLower(CRunner.cul));
                //save name
                lastSelected.myName = txtName.Text;
                //save text
                lastSelected.Text = txtText.Text;
            }
            catch (Exception ex)
            {
                Dbasic.Form1.ShowSourceError("Invalid Property Value\r\n" + ex.Message);
            }
		}
		void ShowItem()
		{
			txtText.Text = tree.SelectedNode.Text;
			CDesignMenu mnu = (CDesignMenu)tree.SelectedNode;
			txtName.Text = mnu.myName;
            //load checked and enabled properties
            chkChecked.Checked = mnu.myChecked;
            chkEnabled.Checked = mnu.myEnabled;
		}
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			MoveUpDown(1);
		}
		/// <summary>
		/// The node is removed and reinserted at (pos + N + down) % N, where N is the original
		/// sibling count. With 3 siblings, down = -1 from position 0 gives 2, and down = 1 from
		/// position 2 gives 0, so moves wrap at both ends. Adding N keeps the result non-negative.
		/// </summary>
		void MoveUpDown(int down)
		{
			TreeNode n = tree.SelectedNode;
			TreeNodeCollection nc;
			if (tree.SelectedNode.Parent==null)
				nc = tree.Nodes;
			else
				nc = n.Parent.Nodes;
			int pos= n.Index;
			nc.Remove(tree.SelectedNode);
			nc.Insert((pos+nc.Count+1+down)%(nc.Count+1),n);
			tree.SelectedNode = n;
			tree.Focus();
		}
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			MoveUpDown(-1);
		}

		/// <summary>
		/// The first press takes the selected item out of the tree after confirmation. The second
		/// press adds it as the last child of whatever node is then selected, which may be Root.
		/// </summary>
		private void btnChangeParent_Click(object sender, System.EventArgs e)
		{
			if (cutNode==null)
			{
				if (tree.SelectedNode.Parent == null)
					return;
				if (MessageBox.Show("Select new parent and press again.", "Basic4ppc", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
					return;
				cutNode = tree.SelectedNode;
				cutParent = cutNode.Parent;
				cutIndex = cutNode.Index;
				// The node is removed from the tree right away and is kept only in cutNode until
				// the second press. Closing in between puts it back where it was.
				cutNode.Parent.Nodes.Remove(tree.SelectedNode);
				btnChangeParent.Text = "Place Menu";
			}
			else
			{
				tree.SelectedNode.Nodes.Add(cutNode);
				cutNode = null;
				btnChangeParent.Text = "Change Parent";
			}
		}
		/// <summary>
		/// Writes each item before its children, the order LoadMenu needs in order to find parents.
		/// Names are compared case-insensitively across the whole tree.
		/// </summary>
		void SaveMenu(CDesignMenu mnu, Hashtable htNames)
		{
			if (htNames.Contains(mnu.myName.ToLower(CRunner.cul)))
				throw new ApplicationException(mnu.myName + " appears more than once.");
			htNames.Add(mnu.myName.ToLower(CRunner.cul), null);
			frmDesign.menuText.Append("\r\n"+mnu);
			
			foreach(CDesignMenu m in mnu.Nodes)
				SaveMenu(m, htNames);
        }
        bool closing = false;
		/// <summary>
		/// A pending cut node is put back at its old index, clamped to the current child count. The
		/// tree is then written into a new menuText. On any error the close is cancelled and the
		/// message shown, so the user can rename and close again. closing is set only on success,
		/// so tree events during teardown are ignored.
		/// </summary>
		private void frmMenu_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            try
            {
                if (cutNode != null) //put back an item cut but not placed
                {
                    cutParent.Nodes.Insert(Math.Min(cutIndex, cutParent.Nodes.Count), cutNode);
                    cutNode = null;
                    btnChangeParent.Text = "Change Parent";
                }
                if (lastSelected != null) //save data in last selected menu
                {
                    lastSelected = (CDesignMenu)tree.SelectedNode;
                    SaveItem();
                }
                frmDesign.menuText = new System.Text.StringBuilder();
                Hashtable ht = new Hashtable();
                foreach (CDesignMenu mnu in tree.Nodes[0].Nodes)
                {
                    SaveMenu(mnu, ht);
                }
                closing = true;
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                Dbasic.Form1.ShowSourceError(ex.Message);
            }
		}

		/// <summary>
		/// Clearing lastSelected stops the next selection change from writing the edit fields into
		/// the removed node.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode.Parent==null)
				return; //can't delete root node
			lastSelected = null;
			tree.SelectedNode.Parent.Nodes.Remove(tree.SelectedNode);
		}

		/// <summary>
		/// Only items without children get an event. SaveItem runs first so the Sub is named after
		/// the name currently typed, and an empty Sub is appended to the code text only if no Sub
		/// of that name exists.
		/// </summary>
		private void mnuEvent_Click(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode.Parent==null)
				return; //skip root node
			if (tree.SelectedNode.GetNodeCount(true)>0)
			{
				MessageBox.Show("Can't create events to menu items with child nodes.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				return;
			}
			SaveItem();
			string s = ((CDesignMenu)tree.SelectedNode).myName + "_Click";
			if (!form1.SubExist(s))
			{
				form1.textBox1.Text += "\r\n\r\nSub " + s + "\r\n\r\nEnd Sub";
				form1.textBox1.SelectionStart = form1.textBox1.Text.Length - 1;
				form1.textBox1.ScrollToCaret();
				MessageBox.Show("Sub " + s + " added.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			}
			else
				MessageBox.Show("Sub " + s + " already exists.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}



	}
}
