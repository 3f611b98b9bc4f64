/*
 * Stands in for a button on the form designer: a Panel that paints its own face and hands mouse
 * and key input to the owning frmDesign. frmDesign does the dragging and key handling, using drag
 * state kept in this control's fields. ToString writes the control as an "addbutton(...)@" entry
 * and FromString rebuilds one from such an entry, so the two must list fields in the same order.
 * Colour changes reach the screen only through ChangeProperties, which copies BackColor and
 * ForeColor into the brushes that OnPaint uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls 
{
	public class CDesignButton : System.Windows.Forms.Panel, IDesignControl
	{
		Font fontVal;
		/// <summary>
		/// Face brush; it starts at the same grey as the default BackColor and ChangeProperties
		/// keeps it in step.
		/// </summary>
		SolidBrush brush = new SolidBrush(Color.FromArgb(255, 212, 208, 200));
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);
		/// <summary>
		/// This drag state belongs to this control, but only frmDesign.mMouseDown and mMouseMove
		/// read and change it, through ref arguments.
		/// </summary>
		bool mouseDown;
		bool mouseMove;
		int px, py;
		frmDesign.MouseMode mouseMode;
		string nameVal;
		frmDesign frmDesign;
		bool enabledVal=true;
		bool visibleVal=true;

		/// <summary>
		/// Used for a new button; it sets the default 75 by 23 size, the grey face and a bold copy
		/// of the designer font.
		/// </summary>
		public CDesignButton( frmDesign frmDesign )
		{
			this.font = new System.Drawing.Font(
				frmDesign.font.Name, frmDesign.Font.Size, FontStyle.Bold );
			Size = new Size( 75, 23 );
			BackColor = Color.FromArgb(255, 212, 208, 200);

			this.frmDesign = frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
		}
		/// <summary>
		/// Used by FromString, which sets the font, position, colours and size itself after this
		/// returns.
		/// </summary>
		public CDesignButton( frmDesign frmDesign, string name )
		{
			this.name = name;
			this.frmDesign = frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);

		}

		private void CDesignButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Taking focus first lets later key presses reach OnKeyDown and OnKeyPress, which pass
			// them on to frmDesign.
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
			// Clearing both flags ends any drag that mMouseDown began.
			mouseDown = false;
			mouseMove = false;
		}

		public override string ToString()
		{
			string s;
			// The parent name is lower-cased to match the lower-cased lookup in FromString. Field
			// order matches the out parameters of CBuildDesigner.ButtonGetProperties. Colours are
			// saved as separate R, G and B values with no alpha, and only the font size is kept,
			// formatted with CRunner.cul.
			s = "addbutton(" + 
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
				frmDesign.Psik( this.font.Size.ToString(CRunner.cul), false, false)+
				")@";

			return s;
		}
		public static void FromString( frmDesign _frmDesign, string s )
		{
			int left, top, width, height;
			string name, text, parent;
			Color backColor, foreColor;
			bool enabled, visible;
			float fontSize;

			CBuildDesigner.ButtonGetProperties( s, out parent, out  name, out  left, out  top, out  width, out  height, out  text,
				out  backColor, out  foreColor, out  enabled, out  visible, out  fontSize);


			CDesignButton ctrl = new CDesignButton(_frmDesign, name);
			ctrl.Left = left;
			ctrl.Top = top;
			ctrl.Text = text;
			ctrl.BackColor = backColor;
			ctrl.ForeColor = foreColor;
			ctrl.myEnabled = enabled;
			ctrl.myVisible = visible;
			ctrl.font = new System.Drawing.Font(
				_frmDesign.font.Name, fontSize, FontStyle.Bold );

			IDesignControl parentCtrl=null;
			// The parent is found by lower-cased name, so it must already be in alControls when
			// this entry is read.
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

			// Width and height are applied only after the control is parented and listed.
			ctrl.Width = width;
			ctrl.Height = height;
			ctrl.ChangeProperties();
		}

		// Background paint is done in the paint client event
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		/// <summary>
		/// OnPaint draws with these brushes, not with BackColor and ForeColor, so call this after
		/// changing either colour or the change will not show.
		/// </summary>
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
			// Width - 1 and Height - 1 keep the right and bottom border lines inside the panel,
			// because DrawRectangle draws out to x + width.
			g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

			SizeF sz = g.MeasureString(this.Text, font);
			// This centres the text: with Width 75 and a measured text width of 35, the x offset
			// is (75 - 35) / 2 = 20.
			g.DrawString(base.Text, font, textBrush, 
				((this.Width - sz.Width) / 2), ((this.Height - sz.Height) / 2));

			// PaintRedPen is called only while PenColor has been set to red.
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
		/// All buttons share this array, and EventsName returns this same array, not a copy.
		/// </summary>
		protected static string[] events = {"Click", "KeyPress (key)"};
		public string[] EventsName
		{
			get { return events; }
		}

		/// <summary>
		/// In this file the flag is only saved and copied; it does not change the Panel's own
		/// Enabled, so the control still takes mouse input in the designer.
		/// </summary>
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
			CDesignButton ctrl;

			ctrl = new CDesignButton(frmDesign);

			// The copy is placed 10 pixels down and right of the original, gets the next free name
			// and shares this control's Font object.
			ctrl.Left = Left + 10;
			ctrl.Top = Top + 10;
			ctrl.Text = Text;
			ctrl.name = frmDesign.NextAvailableName("Button");
			ctrl.font = font;
			ctrl.BackColor = BackColor;
			ctrl.ForeColor = ForeColor;
			ctrl.myEnabled = myEnabled;
			ctrl.myVisible = myVisible;
			ctrl.Parent = Parent;
			ctrl.Width = Width;
			ctrl.Height = Height;

			// Inserting right after the parent keeps the parent ahead of the copy in alControls;
			// if the parent is not listed, IndexOf gives -1 and the copy goes to the front.
			int parentIndex = frmDesign.alControls.IndexOf(ctrl.Parent);
			frmDesign.alControls.Insert(parentIndex+1, ctrl);

			ctrl.BringToFront();
			ctrl.ChangeProperties();
		}
		/// <summary>
		/// A button has nothing for the designer's special fields, so there is nothing to load or
		/// save.
		/// </summary>
		public void SpecialProperties( bool close, bool save)
		{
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
