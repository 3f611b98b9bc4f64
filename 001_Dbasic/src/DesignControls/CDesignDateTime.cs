/*
 * Draws a placeholder for a date-time picker on the form designer, and turns it to and from one
 * "adddatetime(...)@" command string. Mouse and key input goes to the owning frmDesign, which
 * moves or selects the control through state passed by reference. FromString builds a control from
 * a parsed command and attaches it to its owner. CopyControl clones an existing control next to
 * it. After colours change, ChangeProperties copies them into the brushes that OnPaint draws with.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
	public class CDesignDateTime: Panel, IDesignControl
	{
		private System.Drawing.Font fontVal;
		private bool enabledVal = true;
		private bool visibleVal=true;
		private bool mouseDown;
		private bool mouseMove;
		private int px;
		private int py;
		private string nameVal;
		/// <summary>
		/// The designer that created this control; every input handler and the serializer call back
		/// into it.
		/// </summary>
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, 0, 0);
		private Point[] m_arrowPoints = new Point[3];
		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush arrowBrush = new SolidBrush(Color.Black);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);

		/// <summary>
		/// Used for new controls from the toolbox and by CopyControl; sets the default size, white
		/// background, placeholder text and the designer's font.
		/// </summary>
		public CDesignDateTime(frmDesign frmDesign)
		{
			font = frmDesign.font;
			this.Size = new Size (100, 25);
			this.BackColor = Color.White;
			this.Text = "mm/dd/yyyy";
			this.frmDesign = frmDesign;
		
			this.MouseDown += new MouseEventHandler (CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler (CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler (CDesignButton_MouseUp);

			this.Resize += new EventHandler (CDesignButton_Resize);

		}

		/// <summary>
		/// Used by FromString, which sets the font, colours and position afterwards; OnPaint needs
		/// the font set before the first paint.
		/// </summary>
		public CDesignDateTime (frmDesign frmDesign, string name)   
		{
			this.name = name;
			this.frmDesign = frmDesign;
		
			this.MouseDown += new MouseEventHandler (CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler (CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler (CDesignButton_MouseUp);
			this.Resize += new EventHandler (CDesignButton_Resize);
		}

		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus ();
			frmDesign.ActiveControl = this;
			// px, py, mouseMode and mouseDown belong to this control, but the designer updates
			// them through ref, so they carry drag state from one event to the next.
			frmDesign.mMouseDown (this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown);
		}

		
		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			frmDesign.mMouseMove (this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}

		private void CDesignButton_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clearing both flags ends the drag, so later moves reach mMouseMove with mouseDown
			// false.
			mouseDown = false;
			mouseMove = false;
		}

		public override string ToString()
		{
			string s;

			// The parent name is lowercased because FromString finds the owner by comparing
			// lowercased names in alControls. Only the final font size is passed false as the
			// second argument.
			s = "adddatetime(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) + 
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
				frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false) +
				")@";

			return s;
		}

		public static void FromString (frmDesign _frmDesign, string s)
		{
			float size;
			int x, y, w, h;
			string sOwnerName;
			string sName;
			string text;
			System.Drawing.Color myBackColor;
			System.Drawing.Color myForeColor;
			bool enabled, visible;

			// Parses the string into the same fields, in the same order, that ToString writes
			// them.
			CBuildDesigner.DateTimeGetProperties (s, out sOwnerName, out sName, out x, out y, out w, out h, out text, out  myBackColor, out myForeColor, out enabled, out visible, out size);
            
			CDesignDateTime dt = new CDesignDateTime (_frmDesign, sName);
			dt.Left = x;
			dt.Top = y;
			dt.Text = text;
			dt.BackColor = myBackColor;
			dt.ForeColor = myForeColor;
			dt.myEnabled = enabled;
			dt.myVisible = visible;
    
			// The saved size is combined with the designer font's name and style, so size is the
			// only font setting kept per control.
			dt.font = new System.Drawing.Font(_frmDesign.font.Name, size, _frmDesign.font.Style);
			IDesignControl owner = null;
			// The owner is the first control whose lowercased name equals sOwnerName, which
			// ToString wrote in lowercase.
			foreach (IDesignControl c in _frmDesign.alControls)
			{
				if (c.name.ToLower(CRunner.cul) == sOwnerName)
				{
					owner = c;
					break;
				}
			}

			((Control)owner).Controls.Add (dt);
			_frmDesign.alControls.Add (dt);
			
			// The size is applied only after the control has joined its owner and alControls.
			dt.Width = w;
			dt.Height = h;
			dt.ChangeProperties ();
		}



		/// <summary>
		/// Left empty because OnPaint fills the whole area with the brush itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}


		public void ChangeProperties ()
		{
			// OnPaint draws only with these brushes, so a BackColor or ForeColor change shows only
			// after this call.
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			
			this.Update ();
			this.Refresh ();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			System.Drawing.Graphics grph= e.Graphics;
			// Height is forced on every paint to 1.5 times the font's line height; for example, a
			// "T" 14 pixels high gives Height 21. Any height set elsewhere is replaced at the next
			// paint.
			SizeF size = grph.MeasureString ("T", this.font);
			this.Height = (int)(size.Height * 1.5);

			// The drop-down arrow is a small triangle near the right edge: with Width 100 and
			// Height 21 the points are (89, 8), (96, 8) and (91, 12).
			m_arrowPoints [0].X = this.Width - 11;
			m_arrowPoints [0].Y = (this.Height - 5) / 2;
			m_arrowPoints [1].X = m_arrowPoints [0].X + 7;
			m_arrowPoints [1].Y = m_arrowPoints [0].Y;
			m_arrowPoints [2].X = m_arrowPoints [0].X + 2;
			m_arrowPoints [2].Y = m_arrowPoints [0].Y + 4;
	
			grph.FillRectangle (this.brush, 0, 0, this.Width, this.Height);
			grph.DrawRectangle (this.pen, 0, 0, this.Width - 1, this.Height);
			grph.FillPolygon (this.arrowBrush, m_arrowPoints);
			// The design view shows the name, not Text, centred vertically.
			grph.DrawString (this.name, this.font, this.textBrush, 1, (int)(this.Height - size.Height) / 2);

            // A red pen marks the selected control; the PenColor property sets it.
            if (pen.Color == Color.Red)
            {
                frmDesign.PaintRedPenOnlyWidth (e, this);
            }
		}


		protected override void OnKeyDown (KeyEventArgs e)
		{
			frmDesign.MyKeyDown (e);
		}
		
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			frmDesign.MyKeyPress (e);
		}

		
		private void CDesignButton_Resize (object sender, System.EventArgs e)
		{
			this.Refresh ();
		}

		#region IDesignControl Members

		public string name
		{
			get
			{
				return nameVal;
			}
			set
			{
				nameVal =  value;
			}
		}

		public System.Drawing.Color PenColor
		{
			set
			{
				pen.Color = value;
			}
		}

		public Font font
		{
			get
			{
				return fontVal;
			}
			set
			{
				fontVal = value;
			}
		}
	

		/// <summary>
		/// Shared by all instances; EventsName returns this same array.
		/// </summary>
		private static string[] events = {"Close", "DropDown", "ValueChanged"};

		public string[] EventsName
		{
			get
			{
				return events;
			}
		}

		public bool myEnabled
		{
			get
			{
				return enabledVal;
			}
			set
			{
				enabledVal = value;
			}
		}

		public bool myVisible
		{
			get
			{
				return visibleVal;
			}
			set
			{
				visibleVal = value;
			}
		}

		/// <summary>
		/// The copy sits 10 pixels right and down, gets a fresh "Calendar" name and shares this
		/// control's Font object. It goes into alControls right after its parent; if the parent is
		/// not listed, IndexOf gives -1 and the copy goes first.
		/// </summary>
		public void CopyControl()
		{
			CDesignDateTime newControl = new CDesignDateTime (this.frmDesign);
    
			newControl.Left = this.Left + 10;
			newControl.Top = this.Top + 10;
			newControl.name = frmDesign.NextAvailableName ("Calendar");
			newControl.Text = this.Text;
			newControl.font = this.font;
			newControl.myEnabled = this.myEnabled;
			newControl.myVisible = this.myVisible;
			newControl.BackColor = this.BackColor;
			newControl.ForeColor= this.ForeColor;
			newControl.Parent = this.Parent;
			newControl.Width = this.Width;
			newControl.Height = this.Height;
     
			int i = frmDesign.alControls.IndexOf(this.Parent);
			frmDesign.alControls.Insert (i + 1, newControl);
			newControl.BringToFront ();
			newControl.ChangeProperties ();

		}

		/// <summary>
		/// Only the label changes: "Format:" while the control is being edited (close false) and
		/// "Text:" when editing ends; save is not used.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			if (!close)
			{
				frmDesign.lblText.Text = "Format:";
			}
			else
			{
				frmDesign.lblText.Text = "Text:";

			}
		}
			

		/// <summary>
		/// These explicit IDesignControl members pass straight through to the Panel's position and
		/// size.
		/// </summary>
		int IDesignControl.Top
		{
			get
			{
				return base.Top;
			}
			set
			{
				base.Top = value;
			}
		}

		int IDesignControl.Left
		{
			get
			{
				return base.Left;
			}
			set
			{
				base.Left = value;
			}
		}

		int IDesignControl.Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}


		int IDesignControl.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}
		#endregion
	}
}
