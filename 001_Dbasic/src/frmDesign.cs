using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dbasic.DesignControls;
using Dbasic.Other;

namespace Dbasic
{
	/// <summary>
	/// The designer window is the form being designed: it is the first entry of alControls and the
	/// parent of the design controls (panels hold controls too). The menu holds the toolbox and the
	/// commands; a panel holds the shared property editors, which each control's SpecialProperties
	/// adjusts (close = false shows its own values, close = true resets, save = true stores).
	/// </summary>
	public class frmDesign : Form, IDesignControl
	{
		public enum MouseMode { None, Move, Resize, ResizeWidth }

		public ArrayList alControls = new ArrayList();
		/// <summary>
		/// This form's menu records, each "\r\naddmenuitem(...)@"; frmMenu rebuilds it on closing.
		/// </summary>
		public StringBuilder menuText = new StringBuilder();
		/// <summary>
		/// Lower-cased names that are taken (see RefreshNames); read by CheckName and frmMenu.
		/// </summary>
		public Hashtable htNames = new Hashtable();
		public Bitmap bgdImage;
		public bool picMode;

		public TextBox txtText, txtColor, txtFontColor, txtFontSize, txtData, txtImage;
		public Label lblText, lblData, lblImage;
		public CheckBox chkEnable, chkVisible, chkChecked;
		public ComboBox cmbImageMode;
		TextBox txtName;
		Panel pnlProps;
		MenuItem mnuEvents;

		Form1 form1;
		CCodePage page;
		// The form's name in page.pageDesignText; null while the form is new.
		string oldName;
		string picFile = "";
		IDesignControl selected;
		// Set by the paint of the selected control: its height is fixed, so only its width is dragged.
		bool selectedOnlyWidth;
		Pen redPen = new Pen(Color.Red);
		SolidBrush redBrush = new SolidBrush(Color.Red);
		Font fontVal = new Font("Tahoma", 9F, FontStyle.Regular);
		string nameVal;
		bool enabledVal = true, visibleVal = true;
		static string[] events = {"Close", "KeyPress (key)", "MouseDown (x,y)", "MouseMove (x,y)", "MouseUp (x,y)", "Show"};
		static string[] toolbox = {"ArrayList", "Button", "Calendar", "CheckBox", "ComboBox", "Hashtable", "Image", "ImageButton", "ImageList", "Label",
			"ListBox", "NumUpDown", "OpenDialog", "Panel", "RadioBtn", "SaveDialog", "Stack", "Table", "TextBox", "Timer"};

		public frmDesign()
		{
			MenuItem mnuAdd = new MenuItem("Add");
			foreach (string s in toolbox)
				mnuAdd.MenuItems.Add(new MenuItem(s, new EventHandler(mnuAdd_Click)));
			MenuItem mnuEdit = new MenuItem("Edit");
			mnuEdit.MenuItems.Add(new MenuItem("Copy", new EventHandler(mnuCopy_Click)));
			mnuEdit.MenuItems.Add(new MenuItem("Delete", new EventHandler(mnuDelete_Click)));
			mnuEdit.MenuItems.Add(new MenuItem("Menu Editor", new EventHandler(mnuMenu_Click)));
			mnuEvents = new MenuItem("Events");
			Menu = new MainMenu(new MenuItem[] {mnuAdd, mnuEdit, mnuEvents, new MenuItem("Close", new EventHandler(mnuClose_Click))});

			pnlProps = new Panel();
			pnlProps.Dock = DockStyle.Right;
			pnlProps.Width = 240;
			pnlProps.BorderStyle = BorderStyle.FixedSingle;
			pnlProps.BackColor = SystemColors.Control;
			pnlProps.ForeColor = SystemColors.ControlText;
			pnlProps.AutoScroll = true;
			AddLabel("Name:", 0);
			txtName = AddTextBox(0, 20);
			lblText = AddLabel("Text:", 24);
			txtText = AddTextBox(24, 20);
			AddLabel("Color:", 48);
			txtColor = AddTextBox(48, 20);
			AddLabel("Font Color:", 72);
			txtFontColor = AddTextBox(72, 20);
			AddLabel("Font Size:", 96);
			txtFontSize = AddTextBox(96, 20);
			chkEnable = AddCheckBox("Enabled", 2, 120);
			chkVisible = AddCheckBox("Visible", 84, 120);
			chkChecked = AddCheckBox("Checked", 2, 144);
			chkChecked.Width = 150;
			lblImage = AddLabel("Image File:", 168);
			txtImage = AddTextBox(168, 20);
			AddLabel("Image Mode:", 192);
			cmbImageMode = new ComboBox();
			cmbImageMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbImageMode.Items.AddRange(new object[] {"cNormalImage", "cCenterImage", "cStretchImage"});
			cmbImageMode.Bounds = new Rectangle(84, 192, 150, 20);
			pnlProps.Controls.Add(cmbImageMode);
			lblData = AddLabel("Data", 216);
			txtData = AddTextBox(216, 66);
			txtData.Multiline = true;
			txtData.AcceptsReturn = true;
			txtData.ScrollBars = ScrollBars.Vertical;
			Button btnApply = new Button();
			btnApply.Text = "Apply";
			btnApply.Bounds = new Rectangle(84, 288, 80, 24);
			btnApply.Click += new EventHandler(btnApply_Click);
			pnlProps.Controls.Add(btnApply);
			// The editors a control owns start disabled; its SpecialProperties enables them.
			chkChecked.Enabled = txtImage.Enabled = cmbImageMode.Enabled = txtData.Enabled = false;
			if (CRunner.scaleX != 1 || CRunner.scaleY != 1)
			{
				ScaleControls(pnlProps);
				foreach (Control c in pnlProps.Controls)
					ScaleControls(c);
			}
			Controls.Add(pnlProps);

			// The form's font is also the base of the design controls (CDesignButton takes its size).
			Font = fontVal;
			// On the device a form fills the screen.
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.WorkingArea;
			alControls.Add(this);
			MouseDown += new MouseEventHandler(frmDesign_MouseDown);
			FormClosing += new FormClosingEventHandler(frmDesign_FormClosing);
		}

		Label AddLabel(string text, int y)
		{
			Label l = new Label();
			l.Text = text;
			l.Bounds = new Rectangle(2, y + 2, 80, 20);
			pnlProps.Controls.Add(l);
			return l;
		}
		TextBox AddTextBox(int y, int height)
		{
			TextBox t = new TextBox();
			t.Bounds = new Rectangle(84, y, 150, height);
			pnlProps.Controls.Add(t);
			return t;
		}
		CheckBox AddCheckBox(string text, int x, int y)
		{
			CheckBox c = new CheckBox();
			c.Text = text;
			c.Bounds = new Rectangle(x, y, 78, 22);
			pnlProps.Controls.Add(c);
			return c;
		}

		/// <summary>
		/// Loads the form formName of page (null starts a new form) from page.pageDesignText.
		/// </summary>
		public void Initialize(Form1 form1, CCodePage page, string formName)
		{
			// Another form is asked for while this one is open: this one is stored first.
			if (Visible && this.page != null)
				Finish();
			this.form1 = form1;
			this.page = page;
			// A run leaves its last module in currentModule, and every *GetProperties puts it in
			// front of the names.
			CRunner.currentModule = "";
			selected = null;
			for (int i = alControls.Count - 1; i > 0; i--)
				((Control)alControls[i]).Dispose();
			alControls.Clear();
			alControls.Add(this);
			menuText = new StringBuilder();
			oldName = formName;
			name = formName;
			picFile = "";
			bgdImage = null;
			BackColor = Color.White;
			Text = "";
			if (formName == null)
			{
				name = NextAvailableName("Form");
				Text = name;
			}
			else
			{
				foreach (string r in FormRecords(page.pageDesignText, formName.ToLower(CRunner.cul), true))
				{
					int p = r.IndexOf('(');
					string type = r.Substring(3, p - 3), s = r.Substring(p + 1, r.Length - p - 3);
					if (type == "form")
					{
						string text;
						Color color;
						CBuildDesigner.FormGetProperties(s, out nameVal, out text, out picFile, out color);
						Text = text;
						BackColor = color;
					}
					else if (type == "menuitem")
						menuText.Append("\r\n" + r);
					else
						InternalControls.designClasses[type].Invoke(null, new object[] {this, s});
				}
				if (picFile.Length > 0)
					bgdImage = CDesignImage.LoadPicture(picFile);
			}
			picMode = bgdImage != null;
			SelectControl(this);
			Refresh();
		}

		/// <summary>
		/// The records ("add...(...)@", each after a line break) of a design text that belong (own)
		/// or do not belong (!own) to the form formName (lower case): its own record and every record
		/// whose parent is the form or one of its records.
		/// </summary>
		static ArrayList FormRecords(string text, string formName, bool own)
		{
			ArrayList al = new ArrayList();
			Hashtable names = new Hashtable();
			names[formName] = null;
			for (int i = text.IndexOf("\nadd"), j; i > -1; i = text.IndexOf("\nadd", j))
			{
				j = text.IndexOf(")@", i) + 2;
				string r = text.Substring(i + 1, j - i - 1);
				string[] f = Fields(r);
				bool mine;
				if (r.StartsWith("addform("))
					mine = f[0] == formName;
				else if (mine = names.Contains(f[0]))
					names[f[1]] = null;
				if (mine == own)
					al.Add(r);
			}
			return al;
		}
		static string[] Fields(string record)
		{
			return record.Substring(record.IndexOf('(') + 1).ToLower(CRunner.cul).Split(',');
		}
		static string NameOf(string record)
		{
			return Fields(record)[record.StartsWith("addform(") ? 0 : 1];
		}

		/// <summary>
		/// Drops the records of a design text that reuse a name or name a parent not declared before
		/// them: such records stop the designer and the run.
		/// </summary>
		public static string FixCorruptedDesignText(string text)
		{
			StringBuilder sb = new StringBuilder("Sub designer");
			Hashtable names = new Hashtable();
			foreach (string r in FormRecords(text, "", false))
			{
				string n = NameOf(r);
				if (names.Contains(n) || (!r.StartsWith("addform(") && !names.Contains(Fields(r)[0])))
					continue;
				names[n] = null;
				sb.Append("\r\n" + r);
			}
			return sb.Append("\r\nend sub\r\n").ToString();
		}

		/// <summary>
		/// Puts this form's records back into the page (after the page's other forms), then refreshes
		/// the form list and the control names of the page.
		/// </summary>
		void SaveDesign()
		{
			StringBuilder sb = new StringBuilder("Sub designer");
			foreach (string r in FormRecords(page.pageDesignText, OldLowerName, false))
				sb.Append("\r\n" + r);
			foreach (object o in alControls)
				sb.Append("\r\n" + o.ToString());
			sb.Append(menuText.ToString());
			page.pageDesignText = sb.Append("\r\nend sub\r\n").ToString();
			if (oldName == null)
				page.alForms.Add(name);
			else if (oldName != name)
			{
				// Removed and added again: setting an item would drop its designer menu item.
				page.alForms.Remove(oldName);
				page.alForms.Add(name);
			}
			oldName = name;
			form1.MenuFormRefresh();
			Descriptions.RefreshControls(page);
			Form1.needToSave = true;
		}
		string OldLowerName
		{
			get { return oldName == null ? "" : oldName.ToLower(CRunner.cul); }
		}
		void Finish()
		{
			if (selected != null)
			{
				ApplyProperties(true);
				selected.PenColor = Color.Black;
				selected = null;
			}
			SaveDesign();
		}

		/// <summary>
		/// One field of a record: the value, in quotes when quote, and a comma after it when comma.
		/// </summary>
		public string Psik(string v, bool comma, bool quote)
		{
			if (quote)
				v = "\"" + v + "\"";
			return comma ? v + "," : v;
		}
		public string Psik(int v, bool comma)
		{
			return Psik(v.ToString(CRunner.cul), comma, false);
		}

		/// <summary>
		/// Fills htNames with the lower-cased names of the page's other forms and their records and
		/// of this form and its controls; with menus also this form's menu items (frmMenu checks
		/// those in its own tree).
		/// </summary>
		void RefreshNames(bool menus)
		{
			htNames.Clear();
			ArrayList al = FormRecords(page.pageDesignText, OldLowerName, false);
			if (menus)
				al.AddRange(FormRecords(menuText.ToString(), "", false));
			foreach (string r in al)
				htNames[NameOf(r)] = null;
			foreach (IDesignControl c in alControls)
				if (c.name != null)
					htNames[c.name.ToLower(CRunner.cul)] = null;
		}
		/// <summary>
		/// prefix followed by the smallest n from 1 that names nothing yet, for example "Button3".
		/// </summary>
		public string NextAvailableName(string prefix)
		{
			RefreshNames(true);
			int n = 1;
			while (htNames.Contains((prefix + n.ToString(CRunner.cul)).ToLower(CRunner.cul)))
				n++;
			return prefix + n.ToString(CRunner.cul);
		}
		/// <summary>
		/// Throws unless name (lower case) passes Form1.ValidateModuleName (a letter followed by
		/// letters or digits, and no module's name) and is used by no control or form.
		/// </summary>
		public void CheckName(string name)
		{
			if (name.Length == 0)
				throw new ApplicationException("A name can't be empty.");
			if (!form1.ValidateModuleName(name))
				throw new ApplicationException("A name must start with a letter, hold only letters and digits and name no module.");
			if (htNames.Contains(name))
				throw new ApplicationException(name + " is already used.");
		}

		/// <summary>
		/// Not recursive: moves and sizes one control by CRunner.scaleX and scaleY.
		/// </summary>
		public static void ScaleControls(Control c)
		{
			c.Bounds = new Rectangle((int)(c.Left * CRunner.scaleX), (int)(c.Top * CRunner.scaleY),
				(int)(c.Width * CRunner.scaleX), (int)(c.Height * CRunner.scaleY));
		}

		void SelectControl(IDesignControl c)
		{
			if (selected != null)
			{
				ApplyProperties(true);
				selected.PenColor = Color.Black;
				((Control)selected).Refresh();
			}
			selected = c;
			c.PenColor = Color.Red;
			ShowProperties();
			((Control)c).Refresh();
			mnuEvents.MenuItems.Clear();
			foreach (string s in c.EventsName)
				if (s != "None")
					mnuEvents.MenuItems.Add(new MenuItem(s, new EventHandler(mnuEvent_Click)));
		}
		void ShowProperties()
		{
			Control c = (Control)selected;
			txtName.Text = selected.name;
			txtText.Text = c.Text;
			txtColor.Text = c.BackColor.R + "," + c.BackColor.G + "," + c.BackColor.B;
			txtFontColor.Text = c.ForeColor.R + "," + c.ForeColor.G + "," + c.ForeColor.B;
			txtFontSize.Text = selected.font.Size.ToString(CRunner.cul);
			chkEnable.Checked = selected.myEnabled;
			chkVisible.Checked = selected.myVisible;
			selected.SpecialProperties(false, false);
		}
		/// <summary>
		/// Stores the editors into the selected control: the shared ones that are enabled, then its
		/// own through SpecialProperties (close also resets the editors).
		/// </summary>
		void ApplyProperties(bool close)
		{
			Control c = (Control)selected;
			try
			{
				string s = txtName.Text.ToLower(CRunner.cul);
				if (s != selected.name.ToLower(CRunner.cul))
				{
					RefreshNames(true);
					CheckName(s);
					// Top menu items name the form as their parent.
					if (selected == this)
						menuText.Replace("addmenuitem(" + name.ToLower(CRunner.cul) + ",", "addmenuitem(" + s + ",");
				}
				selected.name = txtName.Text;
				if (txtText.Enabled)
					c.Text = txtText.Text;
				if (txtColor.Enabled)
					c.BackColor = CRunner.getColorFromString(txtColor.Text);
				if (txtFontColor.Enabled)
					c.ForeColor = CRunner.getColorFromString(txtFontColor.Text);
				if (txtFontSize.Enabled)
					selected.font = new Font(selected.font.Name, float.Parse(txtFontSize.Text, CRunner.cul), selected.font.Style);
				if (chkEnable.Enabled)
					selected.myEnabled = chkEnable.Checked;
				if (chkVisible.Enabled)
					selected.myVisible = chkVisible.Checked;
			}
			catch (Exception ex)
			{
				Form1.ShowSourceError("Invalid Property Value\r\n" + ex.Message);
			}
			selected.SpecialProperties(close, true);
			ChangeProperties(c);
		}
		// Each design control copies its colours into its brushes in ChangeProperties.
		static void ChangeProperties(Control c)
		{
			MethodInfo m = c.GetType().GetMethod("ChangeProperties");
			if (m != null)
				m.Invoke(c, null);
			c.Refresh();
		}

		public void mMouseDown(Control c, ref int px, ref int py, int x, int y, ref MouseMode mouseMode, ref bool mouseDown)
		{
			if (selected != c)
			{
				SelectControl((IDesignControl)c);
				mouseMode = MouseMode.Move;
			}
			else if (x >= c.Width - Grip && (selectedOnlyWidth || y >= c.Height - Grip))
				mouseMode = selectedOnlyWidth ? MouseMode.ResizeWidth : MouseMode.Resize;
			else
				mouseMode = MouseMode.Move;
			px = x;
			py = y;
			mouseDown = true;
		}
		public void mMouseMove(Control c, ref int px, ref int py, int x, int y, ref MouseMode mouseMode, ref bool mouseDown, ref bool mouseMove)
		{
			if (!mouseDown || mouseMode == MouseMode.None)
				return;
			mouseMove = true;
			// x and y are relative to the control, so a moved control keeps px and py.
			if (mouseMode == MouseMode.Move)
				c.Location = new Point(c.Left + x - px, c.Top + y - py);
			else
			{
				c.Width = Math.Max(c.Width + x - px, Grip);
				px = x;
				if (mouseMode == MouseMode.Resize)
				{
					c.Height = Math.Max(c.Height + y - py, Grip);
					py = y;
				}
			}
		}
		int Grip
		{
			get { return (int)(8 * CRunner.scaleX); }
		}
		/// <summary>
		/// Marks the selected control: a red frame and a resize grip at the bottom right corner.
		/// </summary>
		public void PaintRedPen(PaintEventArgs e, Control c)
		{
			selectedOnlyWidth = false;
			e.Graphics.DrawRectangle(redPen, 0, 0, c.Width - 1, c.Height - 1);
			e.Graphics.FillRectangle(redBrush, c.Width - Grip, c.Height - Grip, Grip, Grip);
		}
		/// <summary>
		/// As PaintRedPen, for a control whose height is fixed: the grip sits in the middle of the
		/// right side.
		/// </summary>
		public void PaintRedPenOnlyWidth(PaintEventArgs e, Control c)
		{
			selectedOnlyWidth = true;
			e.Graphics.DrawRectangle(redPen, 0, 0, c.Width - 1, c.Height - 1);
			e.Graphics.FillRectangle(redBrush, c.Width - Grip, (c.Height - Grip) / 2, Grip, Grip);
		}
		/// <summary>
		/// Arrow keys move the selected control by one pixel (with Shift they size it); Delete
		/// removes it.
		/// </summary>
		public void MyKeyDown(KeyEventArgs e)
		{
			if (selected == this)
				return;
			Control c = (Control)selected;
			int dx = 0, dy = 0;
			switch (e.KeyCode)
			{
				case Keys.Left: dx = -1; break;
				case Keys.Right: dx = 1; break;
				case Keys.Up: dy = -1; break;
				case Keys.Down: dy = 1; break;
				case Keys.Delete: mnuDelete_Click(null, null); return;
				default: return;
			}
			if (e.Shift)
				c.Size = new Size(Math.Max(c.Width + dx, Grip), Math.Max(c.Height + dy, Grip));
			else
				c.Location = new Point(c.Left + dx, c.Top + dy);
			e.Handled = true;
		}
		public void MyKeyPress(KeyPressEventArgs e)
		{
			e.Handled = true;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Stretched over the form, as the run does; CDesignLabel and CDesignImageButton count on it.
			if (picMode)
				e.Graphics.DrawImage(bgdImage, new Rectangle(0, 0, Width, Height));
		}

		void frmDesign_MouseDown(object sender, MouseEventArgs e)
		{
			if (selected != this)
				SelectControl(this);
		}
		void mnuAdd_Click(object sender, EventArgs e)
		{
			string kind = ((MenuItem)sender).Text, prefix = kind;
			IDesignControl c;
			switch (kind)
			{
				case "ArrayList": c = new CDesignArrayList(this); break;
				case "Button": c = new CDesignButton(this); break;
				case "Calendar": c = new CDesignDateTime(this); break;
				case "CheckBox": c = new CDesignCheckBox(this); break;
				case "ComboBox": c = new CDesignCombo(this); break;
				case "Hashtable": c = new CDesignHashtable(this); break;
				case "Image": c = new CDesignImage(this); break;
				case "ImageButton": c = new CDesignImageButton(this); break;
				case "ImageList": c = new CDesignImageList(this); break;
				case "Label": c = new CDesignLabel(this); break;
				case "ListBox": c = new CDesignListBox(this); break;
				case "NumUpDown": c = new CDesignNum(this); prefix = "Num"; break;
				case "OpenDialog": c = new CDesignOpenDialog(this); break;
				case "Panel": c = new CDesignPanel(this); break;
				case "RadioBtn": c = new CDesignRadioBtn(this); break;
				case "SaveDialog": c = new CDesignSaveDialog(this); break;
				case "Stack": c = new CDesignStack(this); break;
				case "Table": c = new CDesignTable(this); break;
				case "TextBox": c = new CDesignTextBox(this); break;
				default: c = new CDesignTimer(this); break;
			}
			c.name = NextAvailableName(prefix);
			Control ctrl = (Control)c;
			if (kind == "Button" || kind == "Label" || kind == "CheckBox" || kind == "RadioBtn")
				ctrl.Text = c.name;
			ctrl.Location = new Point(10, 10);
			// A selected panel takes the new control; panels themselves sit on the form only.
			if (selected is CDesignPanel && !(c is CDesignPanel))
				((Control)selected).Controls.Add(ctrl);
			else
				Controls.Add(ctrl);
			alControls.Add(c);
			ctrl.BringToFront();
			pnlProps.BringToFront();
			ChangeProperties(ctrl);
			SelectControl(c);
		}
		void mnuCopy_Click(object sender, EventArgs e)
		{
			if (selected == this)
				return;
			ApplyProperties(false);
			ArrayList before = (ArrayList)alControls.Clone();
			selected.CopyControl();
			pnlProps.BringToFront();
			foreach (IDesignControl c in alControls)
			{
				if (!before.Contains(c))
				{
					SelectControl(c);
					break;
				}
			}
		}
		void mnuDelete_Click(object sender, EventArgs e)
		{
			if (selected == this)
				return;
			Control c = (Control)selected;
			selected.SpecialProperties(true, false);
			alControls.Remove(c);
			foreach (Control child in c.Controls)
				alControls.Remove(child);
			c.Parent.Controls.Remove(c);
			c.Dispose();
			selected = null;
			SelectControl(this);
		}
		void mnuMenu_Click(object sender, EventArgs e)
		{
			ApplyProperties(false);
			RefreshNames(false);
			frmMenu f = new frmMenu(this, form1);
			f.ShowDialog();
			f.Dispose();
		}
		void btnApply_Click(object sender, EventArgs e)
		{
			ApplyProperties(false);
			ShowProperties();
		}
		/// <summary>
		/// Adds "Sub name_Event" to the code unless it exists (as frmMenu.mnuEvent_Click does).
		/// </summary>
		void mnuEvent_Click(object sender, EventArgs e)
		{
			ApplyProperties(false);
			string ev = ((MenuItem)sender).Text;
			int i = ev.IndexOf(' ');
			string s = selected.name + "_" + (i > -1 ? ev.Substring(0, i) : ev);
			if (!form1.SubExist(s))
			{
				form1.textBox1.Text += "\r\n\r\nSub " + selected.name + "_" + ev + "\r\n\r\nEnd Sub";
				form1.textBox1.SelectionStart = form1.textBox1.Text.Length - 1;
				form1.textBox1.ScrollToCaret();
				MessageBox.Show("Sub " + s + " added.");
			}
			else
				MessageBox.Show("Sub " + s + " already exists.");
		}
		void mnuClose_Click(object sender, EventArgs e)
		{
			Finish();
			Hide();
		}
		// Closing hides: Form1 shows the same instance again.
		void frmDesign_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			Finish();
			Hide();
		}

		/// <summary>
		/// The form's record: addform(name,"title","picture",R,G,B)@.
		/// </summary>
		public override string ToString()
		{
			return "addform(" + Psik(name, true, false) + Psik(Text, true, true) + Psik(picFile, true, true) +
				Psik(BackColor.R, true) + Psik(BackColor.G, true) + Psik(BackColor.B, false) + ")@";
		}

		public string name
		{
			get { return nameVal; }
			set { nameVal = value; }
		}
		public Font font
		{
			get { return fontVal; }
			set { fontVal = value; }
		}
		// The form shows no selection frame.
		public Color PenColor
		{
			set { }
		}
		public string[] EventsName
		{
			get { return events; }
		}
		public bool myEnabled
		{
			get { return enabledVal; }
			set { enabledVal = value; }
		}
		public bool myVisible
		{
			get { return visibleVal; }
			set { visibleVal = value; }
		}
		// A form is not copied.
		public void CopyControl()
		{
		}
		/// <summary>
		/// The form has a title, a colour and a picture (txtImage); no font, enabled or visible.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			txtFontColor.Enabled = txtFontSize.Enabled = chkEnable.Enabled = chkVisible.Enabled = close;
			txtImage.Enabled = !close;
			if (save && txtImage.Text != picFile)
			{
				picFile = txtImage.Text;
				bgdImage = picFile.Length > 0 ? CDesignImage.LoadPicture(picFile) : null;
				picMode = bgdImage != null;
			}
			txtImage.Text = close ? "" : picFile;
		}
	}
}
