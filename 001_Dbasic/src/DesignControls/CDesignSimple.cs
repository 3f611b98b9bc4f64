/*
 * Provides the design-time placeholder for control types that have no visual form, drawn as a
 * bordered box showing its name; CDesignArrayList ties it to the "ArrayList" type. The designer
 * form frmDesign owns the shared drag logic and the control list alControls. Each placeholder
 * forwards its mouse events there and passes its own position and mode fields by reference.
 * ToString writes the placeholder as an add statement ending in "@", FromString parses that text
 * back into a placeholder attached to its parent, and colour changes show only after
 * ChangeProperties copies them into the brushes OnPaint uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Dbasic.Other;
using Dbasic.Controls;

namespace Dbasic.DesignControls
{

	public class CDesignSimple : System.Windows.Forms.Panel, IDesignControl
	{
		private System.Drawing.Font fontVal;

		/// <summary>
		/// Drag state owned by this control but updated by frmDesign.mMouseDown and mMouseMove
		/// through ref parameters.
		/// </summary>
		private bool mouseDown, mouseMove;
		private int px, py;
		private string nameVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private string controlType;
		private bool enabledVal = true;
		private bool visibleVal = true;
		/// <summary>
		/// One shared array reports that this control type exposes no events.
		/// </summary>
		private static string[] events = new string[] { "None" };

		SolidBrush brush = new SolidBrush(System.Drawing.Color.WhiteSmoke);
		SolidBrush textBrush = new SolidBrush(System.Drawing.Color.Black);
		Pen pen = new Pen(System.Drawing.Color.Black);

		protected CDesignSimple(frmDesign frmDesign, string controlType) : this(frmDesign, null, controlType) { }

		/// <summary>
		/// name is null when called through the shorter constructor; CopyControl then assigns a
		/// generated name.
		/// </summary>
		protected CDesignSimple(frmDesign frmDesign, string name, string controlType)
		{
			// Copy in the properties
			this.name = name;
			this.frmDesign = frmDesign;

			MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
			MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
			MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
			Resize += new EventHandler(CDesignButton_Resize);

			Text = "";
			font = frmDesign.font;
			Size = new System.Drawing.Size(80, 25);
			BackColor = System.Drawing.Color.WhiteSmoke;
            Tag = 2;
			this.controlType = controlType;
		}

		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			Focus();
			frmDesign.ActiveControl = this;
			// Focus and ActiveControl are set before the designer starts tracking, so the pressed
			// placeholder becomes the active control.
			frmDesign.mMouseDown(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown);

        }
		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}
		/// <summary>
		/// Releasing the button clears both flags so later moves no longer drag.
		/// </summary>
		private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
			mouseMove = false;
		}

		/// <summary>
		/// Writes "add" plus the lower-cased type, "(", the parent name, its own name, left, top,
		/// width and height through frmDesign.Psik, then ")@". The boolean flag passed to Psik is
		/// true for every field except the last, Height.
		/// </summary>
		public override string ToString()
		{
			string s =
				"add" + controlType.ToLower(CRunner.cul) + "(" +
				frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false) +
				frmDesign.Psik(name, true, false) +
                frmDesign.Psik(Left, true) +
				frmDesign.Psik(Top, true) +
				frmDesign.Psik(Width, true) +
				frmDesign.Psik(Height, false) +
				")@";
			return s;
		}

		/// <summary>
		/// Recreates a placeholder from serialized text; the font size is always 9, whatever size
		/// the designer font has.
		/// </summary>
		protected static void FromString(frmDesign _frmDesign, string s, string controlType)
		{
			// get the properties
			string name, parentName;
			int left, top, width, height;

			CBuildDesigner.ArrayListGetProperties(s, out parentName, out name, out left, out top, out width, out height);

			CDesignSimple c = new CDesignSimple(_frmDesign, name, controlType);
			c.Left = left;
			c.Top = top;
			c.font = new Font(_frmDesign.font.Name, 9, _frmDesign.font.Style);

			// set the parent
			IDesignControl foundParent = null;
			// Finds the parent by comparing each listed control's lower-cased name with parentName
			// from the parsed text.
			foreach (IDesignControl control in _frmDesign.alControls)
			{
				if (control.name.ToLower(CRunner.cul) == parentName)
				{
					foundParent = control;
					break;
				}
			}
			((Control)foundParent).Controls.Add(c);
			_frmDesign.alControls.Add(c);

			// Size is applied after the placeholder joins its parent and alControls.
			c.Width = width;
			c.Height = height;
			c.ChangeProperties();
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Copies the current BackColor and ForeColor into the brushes and repaints. Call it after
		/// changing colours, because OnPaint never reads those properties directly.
		/// </summary>
		public void ChangeProperties()
		{
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			Update();
			Refresh();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gr = e.Graphics;
			gr.FillRectangle(brush, 0, 0, Width, Height);

			gr.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			gr.DrawString(name, font, textBrush, 5, 5);
			// frmDesign draws the red outline only when PenColor has been set to red.
			if (pen.Color == Color.Red)
				frmDesign.PaintRedPen(e, this);
		}

		/// <summary>
		/// Overriding without calling the base methods means KeyDown and KeyPress events are never
		/// raised for this control.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Repaints so the border follows the new size.
		/// </summary>
		private void CDesignButton_Resize(object sender, EventArgs e)
		{
			Refresh();
		}

		#region IDesignControl Members

		public string name { get { return nameVal; } set { nameVal = value; } }

        public Color PenColor
        {
            set { pen.Color = value; }
        }

        int IDesignControl.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        int IDesignControl.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        int IDesignControl.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        int IDesignControl.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        public System.Drawing.Font font
        {
            get { return fontVal; }
            set { fontVal = value; }
        }

		public string[] EventsName { get { return events; } }

		public bool myEnabled { get { return enabledVal; } set { enabledVal = value; } }

		public bool myVisible { get { return visibleVal; } set { visibleVal = value; } }

		/// <summary>
		/// Duplicates this placeholder 10 pixels right and down, under the same parent, with a
		/// fresh name from frmDesign.NextAvailableName.
		/// </summary>
		public void CopyControl()
		{
			CDesignSimple c = new CDesignSimple(frmDesign, controlType);
			c.Left = this.Left + 10;
			c.Top = this.Top + 10;
            c.name = frmDesign.NextAvailableName(controlType);
			c.font = this.font;
			c.BackColor = this.BackColor;
			c.ForeColor = this.ForeColor;
			c.myEnabled = this.myEnabled;
			c.myVisible = this.myVisible;
			c.Parent = this.Parent;
            c.Width = Width;
            c.Height = Height;

			// The copy is inserted right after its parent in alControls; if the parent is not
			// listed, IndexOf gives -1 and the copy goes to position 0.
			int parentIndex = frmDesign.alControls.IndexOf(c.Parent);
			frmDesign.alControls.Insert(parentIndex + 1, c);
			c.BringToFront();

			c.ChangeProperties();
		}

		/// <summary>
		/// Enables the editor fields for text, colours, font size, enabled and visible when close
		/// is true, and disables them when it is false.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			frmDesign.txtText.Enabled = close;
			frmDesign.txtColor.Enabled = close;
			frmDesign.txtFontColor.Enabled = close;
			frmDesign.txtFontSize.Enabled = close;
			frmDesign.chkEnable.Enabled = close;
			frmDesign.chkVisible.Enabled = close;
		}

        #endregion
	}

    class CDesignArrayList : CDesignSimple
    {
        public CDesignArrayList(frmDesign frmDesign) : base(frmDesign, "ArrayList") { }

        public static void FromString(frmDesign frmDesign, string s)
        {
            FromString(frmDesign, s, "ArrayList");
        }
    }

}
