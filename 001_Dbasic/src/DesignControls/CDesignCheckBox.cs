/*
 * Stands in for a check box on the form designer: a Panel that draws a 10 by 10 box, an optional
 * tick and its text. It hands mouse and key input to frmDesign, which keeps the drag state in this
 * control's fields through ref arguments. ToString writes an "addcheckbox(...)@" entry whose field
 * order matches what FromString reads through CBuildDesigner.CheckBoxGetProperties, with the
 * checked state placed just before the font size. SpecialProperties moves the checked state
 * between checkedVal and frmDesign.chkChecked according to its close and save flags, and colour
 * changes show only after ChangeProperties copies them into the brushes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls 
{
	public class CDesignCheckBox : System.Windows.Forms.Panel, IDesignControl
	{
		Font fontVal;
		/// <summary>
		/// The constructors and SetBackColorToParent set this fill to the background colour;
		/// ChangeProperties keeps it equal to BackColor.
		/// </summary>
		SolidBrush brush = new SolidBrush(Color.White);
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);
		/// <summary>
		/// ChangeProperties changes only brush and textBrush, so the box outline, the tick and the
		/// white box fill keep their fixed colours.
		/// </summary>
		Pen circlePen = new Pen(Color.Black);
		SolidBrush circleBrush = new SolidBrush(Color.Black);
		SolidBrush innerCircleBrush = new SolidBrush(Color.White);
		bool mouseDown;
		bool mouseMove;
		int px, py;
		frmDesign.MouseMode mouseMode;
		string nameVal;
		frmDesign frmDesign;
		bool enabledVal=true;
		bool visibleVal=true;
		/// <summary>
		/// The design-time checked state; ToString saves it and OnPaint draws it as the tick.
		/// </summary>
		bool checkedVal;

		/// <summary>
		/// A new check box shares the designer's Font object and takes the designer's background
		/// colour.
		/// </summary>
		public CDesignCheckBox( frmDesign frmDesign )
		{
			this.font = frmDesign.font;
			Size = new Size( 85, 25 );
			BackColor = frmDesign.BackColor;
			brush.Color = BackColor;

			this.frmDesign = frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
		}
		/// <summary>
		/// Used by FromString, which sets the font, position, colours and size afterwards.
		/// </summary>
		public CDesignCheckBox( frmDesign frmDesign, string name )
		{
			this.name = name;
			this.frmDesign = frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
		}

		/// <summary>
		/// The brush is set as well as BackColor, because OnPaint fills with the brush, not with
		/// BackColor.
		/// </summary>
		public void SetBackColorToParent()
		{
			BackColor = Parent.BackColor;
			brush.Color = BackColor;
		}
		private void CDesignButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Taking focus first lets later key presses reach OnKeyDown and OnKeyPress, which
			// forward them to frmDesign.
			Focus();

			frmDesign.ActiveControl = this;
			frmDesign.mMouseDown(this, ref px, ref py, e.X, e.Y,
				ref mouseMode, ref mouseDown );
		}

		private void CDesignButton_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y,
				ref mouseMode, ref mouseDown, ref mouseMove );
		}


		private void CDesignButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = false;
			mouseMove = false;
		}

		public override string ToString()
		{
			string s;
			// This uses the same layout as the button entry, with the checked flag inserted before
			// the font size; the parent name is lower-cased for the lookup in FromString.
			s = "addcheckbox(" + 
				frmDesign.Psik( ((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false)+
				frmDesign.Psik( name, true, false)+
				frmDesign.Psik( Left, true)+
				frmDesign.Psik( Top, true)+
				frmDesign.Psik( Width, true)+
				frmDesign.Psik( Height, true)+
				frmDesign.Psik( this.Text, true, true)+
				frmDesign.Psik( this.BackColor.R, true)+
				frmDesign.Psik( this.BackColor.G, true)+
				frmDesign.Psik( this.BackColor.B, true)+
				frmDesign.Psik( this.ForeColor.R, true)+
				frmDesign.Psik( this.ForeColor.G, true)+
				frmDesign.Psik( this.ForeColor.B, true)+
				frmDesign.Psik( this.myEnabled.ToString(CRunner.cul), true, false)+
				frmDesign.Psik( this.myVisible.ToString(CRunner.cul), true, false)+
				frmDesign.Psik( this.checkedVal.ToString(CRunner.cul), true, false)+
				frmDesign.Psik( this.font.Size.ToString(CRunner.cul), false, false)+
				")@";

			return s;
		}
		public static void FromString( frmDesign _frmDesign, string s )
		{
			int left, top, width, height;
			string name, text, parent;
			Color backColor, foreColor;
			bool enabled, visible, isChecked;
			float fontSize;

			CBuildDesigner.CheckBoxGetProperties( s, out parent, out  name, out  left, out  top, out  width, out  height, out  text,
				out  backColor, out  foreColor, out  enabled, out  visible, out  isChecked, out  fontSize);

			CDesignCheckBox ctrl = new CDesignCheckBox(_frmDesign, name);
			ctrl.Left = left;
			ctrl.Top = top;
			ctrl.Text = text;
			ctrl.BackColor = backColor;
			ctrl.ForeColor = foreColor;
			ctrl.myEnabled = enabled;
			ctrl.myVisible = visible;
			ctrl.checkedVal = isChecked;
			// Unlike the button, the font keeps the designer font's style instead of being bold.
			ctrl.font = new System.Drawing.Font(
				_frmDesign.font.Name, fontSize, _frmDesign.font.Style );

			IDesignControl parentCtrl=null;
			// The parent must already be in alControls, where it is matched by lower-cased name.
			foreach (object o in _frmDesign.alControls)
			{
				if (((IDesignControl)o).name.ToLower(CRunner.cul) == parent) 
				{
					parentCtrl = (IDesignControl)o;
					break;
				}
			}
			((Control)parentCtrl).Controls.Add(ctrl);
			_frmDesign.alControls.Add(ctrl);

			ctrl.Width = width;
			ctrl.Height = height;
			ctrl.ChangeProperties();
		}

		// Background paint is done in the paint client event
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		public void ChangeProperties()
		{
			brush.Color = BackColor;
			textBrush.Color = ForeColor;
			Refresh();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(brush, 0, 0, Width, Height);
			// The border is drawn only while the pen is red; otherwise the check box has no
			// outline.
			if (pen.Color == Color.Red) 
			{
				g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}

			SizeF sz = g.MeasureString(this.Text, font);
			// The box is centred on pos: with Height 25, pos is 12 and the box spans y = 7 to 17.
			int pos = Height/2;
			g.FillRectangle( innerCircleBrush, 2, pos-5, 10, 10);
			g.DrawRectangle( circlePen, 2, pos-5, 10, 10);

			if (checkedVal) 
			{
				// The tick runs from (3, pos) down to (6, pos + 4) and then up to (11, pos - 4);
				// with pos 12 that is (3,12), (6,16) and (11,8).
				g.DrawLine(circlePen, 3, pos, 6, (int)(pos+4.0));
				g.DrawLine(circlePen, 6, (int)(pos+4.0), 11, pos-4);
			}

			// The text starts at x = 17, clear of the box whose right edge is at x = 12, and is
			// centred vertically.
			g.DrawString(base.Text, font, textBrush, 17, (int)((this.Height-sz.Height)/2) );

			if (pen.Color == Color.Red) 
			{
				frmDesign.PaintRedPen(e, this);
			}
		}
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			frmDesign.MyKeyDown(e);
		}
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			frmDesign.MyKeyPress(e);
		}
		private void CDesignButton_Resize(object sender, System.EventArgs e)
		{
			this.Refresh();
		}

		public string name
		{
			get {return nameVal;}
			set {nameVal = value;}
		}
		public System.Drawing.Font font
		{
			get {return fontVal;}
			set {fontVal = value;}
		}
		public Color PenColor
		{
			set {pen.Color = value;}
		}
		/// <summary>
		/// Only a Click event is offered.
		/// </summary>
		protected static string[] events = {"Click"};
		public string[] EventsName
		{
			get { return events; }
		}

		public bool myEnabled
		{
			get {return enabledVal;}
			set {enabledVal = value;}
		}
		public bool myVisible
		{
			get {return visibleVal;}
			set {visibleVal = value;}
		}

		public void CopyControl()
		{
			CDesignCheckBox ctrl;
			ctrl = new CDesignCheckBox(frmDesign);

			ctrl.Left = Left + 10;
			ctrl.Top = Top + 10;
			ctrl.Text = Text;
			// The copy is offset by 10 pixels, gets the next free CheckBox name and shares this
			// Font object; the checked state is copied too.
			ctrl.name = frmDesign.NextAvailableName("CheckBox");
			ctrl.font = font;
			ctrl.BackColor = BackColor;
			ctrl.ForeColor = ForeColor;
			ctrl.myEnabled = myEnabled;
			ctrl.myVisible = myVisible;
			ctrl.checkedVal = checkedVal;
			ctrl.Parent = Parent;
			ctrl.Width = Width;
			ctrl.Height = Height;


			// The copy is placed right after the parent in alControls; IndexOf returns -1 when the
			// parent is not listed, which puts the copy first.
			int parentIndex = frmDesign.alControls.IndexOf(ctrl.Parent);
			frmDesign.alControls.Insert(parentIndex+1, ctrl);

			ctrl.BringToFront();
			ctrl.ChangeProperties();

		}

		public void SpecialProperties( bool close, bool save)
		{
			// chkChecked is enabled only while close is false. With save set, the check box value
			// is stored first; then, when not closing, the stored value is shown, so save without
			// close leaves both equal.
			frmDesign.chkChecked.Enabled = !close;
			if (save) checkedVal = frmDesign.chkChecked.Checked;
			if (!close) frmDesign.chkChecked.Checked = checkedVal;
		}

		/// <summary>
		/// These explicit interface members hand the designer the Panel's own position and size.
		/// </summary>
		int IDesignControl.Top
		{
			get {return Top;}
			set {Top = value;}
		}
		int IDesignControl.Left
		{
			get {return Left;}
			set {Left = value;}
		}
		int IDesignControl.Width
		{
			get {return Width;}
			set {Width = value;}
		}
		int IDesignControl.Height
		{
			get {return Height;}
			set {Height = value;}
		}

	}
}
