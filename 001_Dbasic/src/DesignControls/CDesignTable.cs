using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Dbasic.DesignControls {
	public class CDesignTable : Panel, IDesignControl {
		/// <summary>
		/// Shared by every instance; EventsName returns this same array rather than a copy.
		/// </summary>
		static string[] events = new string[] {"SelectionChanged (ColName, Row)"};
		private Font fontVal;
		private bool enabledVal = true;
		private bool visibleVal = true;
		
		private SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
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
		
		public CDesignTable(frmDesign frmDesign) {
			this.frmDesign = frmDesign;
			SharedNew();
		}
		public CDesignTable(frmDesign frmDesign, string name) {
			this.name = name;
			
			this.frmDesign = frmDesign;
			SharedNew();
		}
		private void SharedNew() {
			this.MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			this.Resize += new EventHandler(this.CDesignButton_Resize);
			this.Text = "";
			// The default font is taken from the form, so frmDesign must be assigned before
			// SharedNew runs; both constructors do that first.
			this.font = frmDesign.font;
			this.Size = new Size(80, 80);
			BackColor = Color.WhiteSmoke;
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
			// so the lowercase comparison in FromString finds it again. The text slot is always
			// written empty for a table.
			returnString = "addtable(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) +
			frmDesign.Psik(this.name, true, false) +
			frmDesign.Psik(this.Left, true) + 
			frmDesign.Psik(this.Top, true) +
			frmDesign.Psik(this.Width, true) +
			frmDesign.Psik(this.Height, true) +
			frmDesign.Psik("", true, true) +
			frmDesign.Psik(this.BackColor.R, true) +
			frmDesign.Psik(this.BackColor.G, true) +
			frmDesign.Psik(this.BackColor.B, true) +
			frmDesign.Psik(this.ForeColor.R, true) +
			frmDesign.Psik(this.ForeColor.G, true) +
			frmDesign.Psik(this.ForeColor.B, true) +
			frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false) +
			frmDesign.Psik(this.myVisible.ToString(CRunner.cul), true, false) +
			frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false) +
			")@";
			
			return returnString;
		}
		public static void FromString(frmDesign _frmDesign, string s) {
			string parentName, name, text;
			int left, top, width, height;
			Color back, fore;
			bool enabled, visible;
			float fontSize;
			CBuildDesigner.TableGetProperties(s, out parentName, out name,
			                                  out left, out top, out width, out height,
			                                  out text, out back, out fore,
			                                  out enabled, out visible, out fontSize);
			
			CDesignTable table = new CDesignTable(_frmDesign, name);
			table.Left = left;
			table.Top = top;
			table.Text = text;
			table.BackColor = back;
			table.ForeColor = fore;
			table.myEnabled = enabled;
			table.myVisible = visible;
			// Only the size comes from the record; the family is the form's and the style is
			// always bold.
			table.font = new Font(_frmDesign.font.Name, fontSize, FontStyle.Bold);
			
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
			((Control)parent).Controls.Add(table);
			_frmDesign.alControls.Add(table);
			// Size is applied after the control is parented and registered, replacing the 80 by 80
			// default set in SharedNew.
			table.Width = width;
			table.Height = height;
			table.ChangeProperties();
		}
		
		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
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
			g.FillRectangle(brush, 0, 0, this.Width, this.Height);
			g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
			g.DrawString(this.name, font, textBrush, 5, 5);
			
			// A red pen, set only through PenColor, is what makes frmDesign draw its overlay on
			// this control.
			if (pen.Color == Color.Red) {
				frmDesign.PaintRedPen(e, this);
			}
		}
		/// <summary>
		/// Overriding without calling the base means no KeyDown or KeyPress events are raised for
		/// this control.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
		}
		protected override void OnKeyPress(KeyPressEventArgs e) {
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
			set {
				visibleVal = value;
			}
		}
		public void CopyControl() {
			CDesignTable t = new CDesignTable(this.frmDesign);
			// The copy is offset 10 pixels right and down and gets a fresh name from
			// NextAvailableName.
			t.Left = Left + 10; t.Top = Top + 10;
			t.name = frmDesign.NextAvailableName("Table");
			t.font = font;
			t.BackColor = this.BackColor; t.ForeColor = this.ForeColor;
			t.myEnabled = myEnabled;
			t.myVisible = myVisible;
			t.Parent = this.Parent;
			t.Width = this.Width; t.Height = this.Height;
			
			// The copy is inserted right after its parent in alControls; if the parent is not in
			// the list, IndexOf gives -1 and the copy goes to index 0.
			int parentIndex = frmDesign.alControls.IndexOf(t.Parent);
			frmDesign.alControls.Insert(parentIndex + 1, t);
			t.BringToFront();
			t.ChangeProperties();
		}
		public void SpecialProperties(bool close, bool save) {
			// The text field is disabled while the table is being edited (close false) and enabled
			// again on close.
			frmDesign.txtText.Enabled = close;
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
