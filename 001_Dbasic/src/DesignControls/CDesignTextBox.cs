using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Dbasic.DesignControls {
	public class CDesignTextBox : Panel, IDesignControl {
		static string[] events = new string[] {"GotFocus", "KeyPress (key)", "LostFocus"};
		private Font fontVal;
		private bool enabledVal = true;
		private bool visibleVal = true;
		
		private Rectangle destRect = new Rectangle(0, 0, 0, 0);
		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);
		
		/// <summary>
		/// Drag state kept per control but written by frmDesign.mMouseDown and mMouseMove through
		/// ref parameters; MouseUp clears both flags.
		/// </summary>
		bool mouseDown, mouseMove;
		int px, py;
		string nameVal;
		frmDesign frmDesign;
		frmDesign.MouseMode mouseMode;
		
		/// <summary>
		/// Selects the paint path and is saved in the record; it is set only from FromString,
		/// CopyControl or SpecialProperties with save true.
		/// </summary>
		bool multiLine;
		
		public CDesignTextBox(frmDesign frmDesign) {
			this.font = frmDesign.font;
			this.Size = new Size(75, 25);
			this.BackColor = Color.White;
			
			this.frmDesign = frmDesign;
			this.MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			this.Resize += new EventHandler(this.CDesignButton_Resize);
		}

		/// <summary>
		/// Unlike the default constructor, this one sets no font, size or colours; FromString
		/// assigns them right after.
		/// </summary>
		public CDesignTextBox(frmDesign frmDesign, string name) {
			this.name = name;
			
			this.frmDesign = frmDesign;
			this.MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			this.Resize += new EventHandler(this.CDesignButton_Resize);
		}
		
		private void CDesignButton_MouseDown(object sender, MouseEventArgs e) {
			this.Focus();
			frmDesign.ActiveControl = this;
			frmDesign.mMouseDown(this, ref px, ref py, e.X, e.Y, ref this.mouseMode, ref this.mouseDown);
		}
		private void CDesignButton_MouseMove(object sender, MouseEventArgs e) {
			frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref this.mouseMode, ref this.mouseDown, ref this.mouseMove);
		}
		private void CDesignButton_MouseUp(object sender, MouseEventArgs e) {
			this.mouseDown = false;
			this.mouseMove = false;
		}
		
		public override string ToString() {
			string returnString;
			// The parent must implement IDesignControl or the cast throws; its name is lowercased
			// to match the comparison in FromString.
			returnString = "addtextbox(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) +
			frmDesign.Psik(this.name, true, false) +
			frmDesign.Psik(this.Left, true) + 
			frmDesign.Psik(this.Top, true) +
			frmDesign.Psik(this.Width, true) +
			frmDesign.Psik(this.Height, true) +
			frmDesign.Psik(this.Text, true, true) +
			frmDesign.Psik(this.BackColor.R, true) +
			frmDesign.Psik(this.BackColor.G, true) +
			frmDesign.Psik(this.BackColor.B, true) +
			frmDesign.Psik(this.ForeColor.R, true) +
			frmDesign.Psik(this.ForeColor.G, true) +
			frmDesign.Psik(this.ForeColor.B, true) +
			frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false) +
			frmDesign.Psik(this.myVisible.ToString(CRunner.cul), true, false) +
			frmDesign.Psik(this.multiLine.ToString(CRunner.cul), true, false) +
			frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false) +
			")@";
			
			return returnString;
		}
		public static void FromString(frmDesign _frmDesign, string s) {
			string parentName, name, text;
			int left, top, width, height;
			Color back, fore;
			bool enabled, visible, multi;
			float fontSize;
			CBuildDesigner.TextBoxGetProperties(s, out parentName, out name,
			                                    out left, out top, out width, out height,
			                                    out text, out back, out fore,
			                                    out enabled, out visible, out multi, out fontSize);
			
			CDesignTextBox tb = new CDesignTextBox(_frmDesign, name);
			tb.Left = left;
			tb.Top = top;
			tb.Text = text;
			tb.BackColor = back;
			tb.ForeColor = fore;
			tb.myEnabled = enabled;
			tb.myVisible = visible;
			tb.multiLine = multi;
			// Font size comes from the record; family and style come from the form's font.
			tb.font = new Font(_frmDesign.font.Name, fontSize, _frmDesign.font.Style);
			
			IDesignControl parent = null;
			// The first control whose lowercased name equals parentName wins; if none matches,
			// parent stays null and the Add below throws, so a parent must be loaded before its
			// children.
			foreach (IDesignControl control in _frmDesign.alControls) {
				if (control.name.ToLower(CRunner.cul) == parentName) {
					parent = control;
					break;
				}
			}
			((Control)parent).Controls.Add(tb);
			_frmDesign.alControls.Add(tb);
			// Width and height are applied after parenting; for a single-line box, OnPaint later
			// replaces the height.
			tb.Width = width;
			tb.Height = height;
			tb.ChangeProperties();
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent) {
		}
		public void ChangeProperties() {
			// OnPaint draws with these brushes, not with BackColor or ForeColor directly, so
			// colour changes show only after this copy.
			brush.Color = BackColor;
			textBrush.Color = ForeColor;
			this.Update();
			this.Refresh();
		}
		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			
			if (multiLine == false) {
				// Height is derived from the font as the larger of 1.5 times the height of "T" and
				// 15. If "T" measures 14 pixels the box becomes 21 tall; at 8 pixels the result of
				// 12 is raised to 15.
				SizeF stringSize = g.MeasureString("T", this.font);
				this.Height = Math.Max((int)(stringSize.Height * 1.5), 15);
				
				g.FillRectangle(brush, 0, 0, this.Width, this.Height);
				g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				// The vertical offset centres the text: with a height of 21 and a text height of
				// 14, (int)(7.0)/2 gives 3.
				g.DrawString(this.Text, font, textBrush, 1, (int)(this.Height - stringSize.Height)/2);
				
				if (pen.Color == Color.Red) {
					// The single-line box uses the width-only variant of the red overlay.
					frmDesign.PaintRedPenOnlyWidth(e, this);
				}
			}
			else {
				// destRect follows the current size so that DrawString wraps the text within the
				// control's bounds.
				destRect.Width = this.Width; destRect.Height = this.Height;
				
				g.FillRectangle(brush, 0, 0, this.Width, this.Height);
				g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				g.DrawString(this.Text, font, textBrush, destRect);
				
				if (pen.Color == Color.Red) {
					frmDesign.PaintRedPen(e, this);
				}
			}
		}
		/// <summary>
		/// Keys are forwarded to frmDesign instead of being handled here.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			frmDesign.MyKeyDown(e);
		}
		protected override void OnKeyPress(KeyPressEventArgs e) {
			frmDesign.MyKeyPress(e);
		}
		
		private void CDesignButton_Resize(object sender, EventArgs e) {
			this.Refresh();
		}
		
		public string name {
			get { return nameVal; }
			set { nameVal = value; }
		}
		public Color PenColor {
			set { pen.Color = value; }
		}
		public Font font {
			get { return fontVal; }
			set { fontVal = value; }
		}
		public string[] EventsName {
			get { return events; }
		}
		
		public bool myEnabled {
			get { return enabledVal; }
			set { enabledVal = value; }
		}
		public bool myVisible {
			get { return visibleVal; }
			set { visibleVal = value; }
		}
		public void CopyControl() {
			CDesignTextBox tb = new CDesignTextBox(this.frmDesign);
			// The copy is offset 10 pixels right and down and gets a fresh name from
			// NextAvailableName.
			tb.Left = Left + 10; tb.Top = Top + 10;
			tb.Text = this.Text;
			tb.name = frmDesign.NextAvailableName("TextBox");
			tb.multiLine = multiLine;
			tb.font = font;
			tb.myEnabled = myEnabled;
			tb.myVisible = myVisible;
			tb.BackColor = this.BackColor; tb.ForeColor = this.ForeColor;
			tb.Parent = this.Parent;
			tb.Width = this.Width; tb.Height = this.Height;
			
			// The copy is inserted right after its parent in alControls; if the parent is not in
			// the list, IndexOf gives -1 and the copy goes to index 0.
			int parentIndex = frmDesign.alControls.IndexOf(tb.Parent);
			frmDesign.alControls.Insert(parentIndex + 1, tb);
			tb.BringToFront();
			tb.ChangeProperties();
		}
		public void SpecialProperties(bool close, bool save) {
			// Opening (close false) enables the shared checkbox and data box; closing disables
			// them.
			frmDesign.chkChecked.Enabled = !close;
			frmDesign.txtData.Enabled = !close;
			
			// Values are read back before the branch below resets the shared controls, so this
			// step must come first. Text is taken from txtData only when multiLine is checked.
			if (save == true) {
				multiLine = frmDesign.chkChecked.Checked;
				if (multiLine == true) {
					Text = frmDesign.txtData.Text;
				}
			}
			
			// On open, the shared controls are relabelled and loaded with this box's values; on
			// close, they get their generic labels back and are cleared.
			if (close == false) {
				frmDesign.chkChecked.Text = "MultiLine";
				frmDesign.lblData.Text = "MultiLine Text";
				frmDesign.chkChecked.Checked = multiLine;
				frmDesign.txtData.Text = this.Text;
			}
			else {
				frmDesign.chkChecked.Text = "Checked";
				frmDesign.lblData.Text = "Data";
				frmDesign.chkChecked.Checked = false;
				frmDesign.txtData.Text = "";
			}
		}
		
		int IDesignControl.Top {
			get { return this.Top; }
			set { this.Top = value; }
		}
		int IDesignControl.Left {
			get { return this.Left; }
			set { this.Left = value; }
		}
		int IDesignControl.Width {
			get { return this.Width; }
			set { this.Width = value; }
		}
		int IDesignControl.Height {
			get { return this.Height; }
			set { this.Height = value; }
		}
	}
}
