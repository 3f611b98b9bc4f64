/*
 * Design-surface marker for a timer: a Panel drawn as a brown box crossed by two diagonals, whose
 * Text holds the interval in milliseconds and defaults to "500". Mouse drags go to the owning
 * frmDesign through shared ref state. ToString writes an addtimer(...)@ record holding only
 * parent, name, position and interval. FromString reads those five fields back through
 * CBuildDesigner.TimerGetProperties, so a loaded timer keeps the 40 by 20 size set by its
 * constructor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Dbasic.DesignControls {
	public class CDesignTimer : Panel, IDesignControl {
		protected static string[] events = new string[] {"Tick"};
		private Font fontVal;
		private string nameVal;
		/// <summary>
		/// These are not initialised, so both start false, unlike the table and text box.
		/// </summary>
		private bool enabledVal, visibleVal;
		bool mouseDown, mouseMove;
		int px, py;
		frmDesign frmDesign;
		frmDesign.MouseMode mouseMode;
		
		/// <summary>
		/// The fill is always brown: ChangeProperties only repaints and never copies BackColor into
		/// this brush.
		/// </summary>
		SolidBrush brush = new SolidBrush(Color.Brown);
		Pen pen = new Pen(Color.Black);
		
		public CDesignTimer(frmDesign frmDesign) {
			this.Text = "500";
			this.font = frmDesign.font;
			this.Size = new Size(40, 20);
			this.BackColor = Color.Brown;
			this.ForeColor = Color.Black;
			
			this.frmDesign = frmDesign;
			this.MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			this.Resize += new EventHandler(this.CDesignButton_Resize);
		}
		/// <summary>
		/// Sets name, size and font but not the colours or Text; FromString assigns Text
		/// afterwards.
		/// </summary>
		public CDesignTimer(frmDesign frmDesign, string name) {
			this.name = name;
			this.Size = new Size(40, 20);
			this.font = frmDesign.font;
			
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
			// Unlike the table and text box, releasing the mouse here also repaints.
			this.Refresh();
		}
		private void CDesignButton_Resize(object sender, EventArgs e) {
			this.Refresh();
		}
		
		public override string ToString() {
			string returnString;
			// The parent must implement IDesignControl or the cast throws; its name is lowercased
			// to match FromString. No size or colours are written.
			returnString = "addtimer(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) +
			frmDesign.Psik(this.name, true, false) +
			frmDesign.Psik(this.Left, true) + 
			frmDesign.Psik(this.Top, true) +
			frmDesign.Psik(this.Text, false, false) +
			")@";
			
			return returnString;
		}
		public static void FromString(frmDesign _frmDesign, string s) {
			string parentName, name, text;
			int left, top;
			
			CBuildDesigner.TimerGetProperties(s, out parentName, out name, out left, out top, out text);
			
			CDesignTimer t = new CDesignTimer(_frmDesign, name);
			t.Left = left;
			t.Top = top;
			t.Text = text;
			
			IDesignControl parent = null;
			// The first control whose lowercased name equals parentName wins; if none matches,
			// parent stays null and the Add below throws.
			foreach (IDesignControl control in _frmDesign.alControls) {
				if (control.name.ToLower(CRunner.cul) == parentName) {
					parent = control;
					break;
				}
			}
			((Control)parent).Controls.Add(t);
			_frmDesign.alControls.Add(t);
			
			t.ChangeProperties();
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent) {
		}
		
		public void ChangeProperties() {
			this.Refresh();
		}
		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			
			g.FillRectangle(brush, 0, 0, this.Width, this.Height);
			g.DrawLine(pen, 0, 0, this.Width, this.Height);
			g.DrawLine(pen, 0, this.Height, this.Width, 0);
			
			// When the pen is red, a red border is drawn before the frmDesign overlay; otherwise
			// no border is drawn at all.
			if (pen.Color == Color.Red) {
				g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				frmDesign.PaintRedPen(e, this);
			}
		}
		
		public string name {
			get { return nameVal; }
			set { nameVal = value; }
		}
		public Font font {
			get { return fontVal; }
			set { fontVal = value; }
		}
		public Color PenColor {
			set { pen.Color = value; }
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
			CDesignTimer t = new CDesignTimer(this.frmDesign);
			// The copy is offset 10 pixels right and down and gets a fresh name from
			// NextAvailableName.
			t.Left = Left + 10; t.Top = Top + 10;
			t.Text = this.Text;
			t.name = frmDesign.NextAvailableName("Timer");
			t.font = font;
			
			t.Parent = this.Parent;
			t.Width = this.Width; t.Height = this.Height;
			
			// The copy is inserted right after its parent in alControls; an IndexOf of -1 puts it
			// at index 0.
			int parentIndex = frmDesign.alControls.IndexOf(t.Parent);
			frmDesign.alControls.Insert(parentIndex + 1, t);
			t.BringToFront();
			t.ChangeProperties();
		}
		public void SpecialProperties(bool close, bool save) {
			// While the timer is being edited (close false), the font, colour, enable and visible
			// fields are disabled and the text label reads as an interval; closing restores both.
			frmDesign.txtFontColor.Enabled = close;
			frmDesign.txtFontSize.Enabled = close;
			frmDesign.chkEnable.Enabled = close;
			frmDesign.chkVisible.Enabled = close;
			frmDesign.txtColor.Enabled = close;
			
			if (close == false) {
				frmDesign.lblText.Text = "Interval (ms):";
			}
			else {
				frmDesign.lblText.Text = "Text:";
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
