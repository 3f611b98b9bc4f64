/*
 * Draws a label on the form designer as a Panel that paints its own text and border. When
 * transparent, it shows its parent's color or a slice of the form's background image instead of
 * its own fill. On each mouse event it passes its drag state by reference to the owning frmDesign,
 * which moves or resizes it. ToString writes the label as one addlabel(...)@ script line, and
 * FromString rebuilds a label from such a line and attaches it to its parent and to alControls.
 * SpecialProperties borrows the designer's shared checkbox to edit the transparent flag while the
 * label is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Dbasic.DesignControls 
{
	public class CDesignLabel : Panel, IDesignControl
	{
		private Font fontVal;
		/// <summary>
		/// A label offers the single entry "None" as its event list.
		/// </summary>
		protected static string[] events = {"None"};
		/// <summary>
		/// Drag state: the form's mMouseDown and mMouseMove update these through ref parameters,
		/// and MouseUp clears the two flags.
		/// </summary>
		bool mouseDown,mouseMove;
		int px,py;
		string nameVal; 
		frmDesign frmDesign;
		frmDesign.MouseMode mouseMode;

		/// <summary>
		/// When set, OnPaint skips the label's own back color and shows what lies behind it
		/// instead.
		/// </summary>
		bool transparent;

		bool enabledVal = true;
		bool visibleVal = true;
		Rectangle destRect = new Rectangle(0,0,0,0);
		SolidBrush brush = new SolidBrush(Color.FromArgb(212,208,200));
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);

		public CDesignLabel(frmDesign frmDesign)
		{
			font = frmDesign.font;

			Size = new Size(75,25);
			this.frmDesign = frmDesign;

			MouseDown+=new MouseEventHandler(CDesignButton_MouseDown);
			MouseMove+=new MouseEventHandler(CDesignButton_MouseMove);
			MouseUp+=new MouseEventHandler(CDesignButton_MouseUp);
			Resize+=new EventHandler(CDesignButton_Resize);
		}
		/// <summary>
		/// Used when loading from a script line; it sets neither font nor Size, so FromString
		/// assigns both afterwards.
		/// </summary>
		public CDesignLabel(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			MouseDown+=new MouseEventHandler(CDesignButton_MouseDown);
			MouseMove+=new MouseEventHandler(CDesignButton_MouseMove);
			MouseUp+=new MouseEventHandler(CDesignButton_MouseUp);

			Resize+=new EventHandler(CDesignButton_Resize);
		}
		/// <summary>
		/// Copies the parent's color into both BackColor and the fill brush; Parent must already be
		/// set.
		/// </summary>
		public void SetBackColorToParent()
		{
			BackColor = this.Parent.BackColor;
			brush.Color = BackColor;
		}
		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Focus comes first so key presses reach OnKeyDown, which forwards them to the
			// designer.
			Focus();
			frmDesign.ActiveControl = this;
			frmDesign.mMouseDown(this,ref px,ref py,e.X,e.Y,ref mouseMode, ref mouseDown);
		}
		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			frmDesign.mMouseMove(this,ref px,ref py,e.X,e.Y,ref mouseMode, ref mouseDown, ref mouseMove);
		}
		private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
			mouseMove = false;
		} 
		public override string ToString()
		{
			string s;
			// The second Psik flag is true on every field but the last, and only Text has the
			// third flag true. Fields follow the order FromString receives them in. The parent
			// name is lowered to match the lower-cased comparison in FromString.
			s =	"addlabel("+
				frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false)+
				frmDesign.Psik(name,true,false)+
				frmDesign.Psik(Left,true)+
				frmDesign.Psik(Top,true)+
				frmDesign.Psik(Width,true)+
				frmDesign.Psik(Height,true)+
				frmDesign.Psik(Text,true,true)+
				frmDesign.Psik(BackColor.R,true)+
				frmDesign.Psik(BackColor.G,true)+
				frmDesign.Psik(BackColor.B,true)+
				frmDesign.Psik(ForeColor.R,true)+
				frmDesign.Psik(ForeColor.G,true)+
				frmDesign.Psik(ForeColor.B,true)+
				frmDesign.Psik(myEnabled.ToString(CRunner.cul),true,false)+	
				frmDesign.Psik(myVisible.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(font.Size.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(transparent.ToString(CRunner.cul),false,false)+
				")@";
			return s;
		}
		/// <summary>
		/// Rebuilds a label from one script line. Parent name p is compared with lower-cased names,
		/// so the parent must already be in alControls; with no match parentCtrl stays null and the
		/// Add call throws.
		/// </summary>
		public static void FromString(frmDesign _frmDesign, string s)
		{
			int l,t,w,h;
			string p, n, text;
			Color bgColor, textColor;
			bool enabled,visible,transp;
			float fontSize;
			CBuildDesigner.LabelGetProperties(s,out p,out n,out l,out t,out w,out h,out text,out bgColor,out textColor, out enabled, out visible, out fontSize, out transp);
		
			CDesignLabel label = new CDesignLabel(_frmDesign,n); 
			label.Left = l;
			label.Top = t;
			label.Text = text;
			label.BackColor = bgColor;
			label.ForeColor = textColor;
			label.myEnabled = enabled;	
			label.myVisible = visible;
			label.transparent = transp;
			// The font takes its name and style from the form's font and only its size from the
			// line.
			label.font = new Font(_frmDesign.font.Name,fontSize,_frmDesign.font.Style);
			IDesignControl parentCtrl = null;
			foreach (IDesignControl id in _frmDesign.alControls)
			{
				if (id.name.ToLower(CRunner.cul) == p)
				{
					parentCtrl = id;
					break;
				}
			}
			((Control)parentCtrl).Controls.Add(label);
			_frmDesign.alControls.Add(label);
			label.Width = w;
			label.Height = h;
			label.ChangeProperties();
		}
		/// <summary>
		/// Left empty so the background is not erased first; OnPaint fills the whole area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)	{	}

		/// <summary>
		/// Call after changing BackColor or ForeColor, because painting uses the brushes, not those
		/// properties.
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
			destRect.Width = Width;
			destRect.Height = Height;
			if (!transparent) g.FillRectangle(brush,0,0,Width,Height);			
			else
			{
				// A label inside a Panel, or any label when the form is not in picture mode, is
				// filled with its parent's back color.
				if (Parent is Panel || !frmDesign.picMode) using (SolidBrush parentBrush = new SolidBrush(Parent.BackColor)) g.FillRectangle(parentBrush,0,0,Width,Height);			
				else
				{
					// sx and sy are form size over image size, so dividing the label's bounds by
					// them picks the matching part of the image. Example: form width 800 over
					// image width 400 gives sx 2, so a label at Left 100 with Width 60 copies
					// image columns 50 to 80.
					double sx = (double)frmDesign.Width / (double)frmDesign.bgdImage.Width;
					double sy = (double)frmDesign.Height / (double)frmDesign.bgdImage.Height;
					g.DrawImage(frmDesign.bgdImage,
						new Rectangle(0,0,Width,Height),
						new Rectangle((int)(Left/sx), (int)(Top/sy), (int)(Width/sx), (int)(Height/sy)),
						GraphicsUnit.Pixel
						);
				}

			}

			// Red and yellow pen colors draw an outline; red also calls the designer's PaintRedPen
			// after the text is drawn.
			if (pen.Color == Color.Red || pen.Color ==Color.Yellow)
				g.DrawRectangle(pen,0,0,Width-1,Height-1);
			g.DrawString(Text,font,textBrush,destRect);

			if (pen.Color == Color.Red) frmDesign.PaintRedPen(e,this);
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			frmDesign.MyKeyDown(e);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			frmDesign.MyKeyPress(e);
		}
		private void CDesignButton_Resize(object sender, EventArgs e)
		{
			Refresh();
		}
		public string name
		{
			get {return nameVal;}
			set {nameVal = value;}
		}
		public Font font
		{
			get {return fontVal;}
			set {fontVal = value;}
		}
		public Color PenColor
		{
			set {pen.Color = value;}
		}
		public string[] EventsName
		{
			get { return CDesignLabel.events;}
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
		/// <summary>
		/// Makes a copy offset by 10 pixels with a fresh name and the same Font object, and inserts
		/// it in alControls right after its parent. If the parent is not in alControls, IndexOf
		/// gives -1 and the copy goes to index 0.
		/// </summary>
		public void CopyControl()
		{
			CDesignLabel l = new CDesignLabel(frmDesign);
			l.Left = Left+10;
			l.Top = Top+10;	
			l.Text = Text;
			l.name = frmDesign.NextAvailableName("Label");
			l.font = font;
			l.BackColor = BackColor;
			l.ForeColor= ForeColor;
			l.myEnabled = myEnabled;
			l.transparent = transparent;
			l.myVisible = myVisible;
			l.Parent = Parent;
			l.Width = Width;
			l.Height = Height;
			int i = frmDesign.alControls.IndexOf(l.Parent);
			frmDesign.alControls.Insert(i+1,l);
			l.BringToFront();	
			l.ChangeProperties();

		}
		public void SpecialProperties(bool close, bool save)
		{
			// Saving reads the checkbox before it is relabeled below, so this step must stay
			// first.
			if (save)
			{
				transparent = frmDesign.chkChecked.Checked;
			}
			frmDesign.chkChecked.Enabled = !close;
			// While the label is selected, the checkbox is titled Transparent and shows this flag.
			// On close it goes back to Checked, cleared and disabled.
			if (!close)
			{
				frmDesign.chkChecked.Text = "Transparent";
				frmDesign.chkChecked.Checked = transparent;
			}
			else
			{
				frmDesign.chkChecked.Text = "Checked";
				frmDesign.chkChecked.Checked = false;
			}
		}
		#region IDesignControl Members

		int IDesignControl.Top
		{
			get
			{
				return Top;
			}
			set
			{
				Top = value;
			}
		}

		int IDesignControl.Left
		{
			get
			{
				return Left;
			}
			set
			{
				Left = value;
			}
		}

		int IDesignControl.Width
		{
			get
			{
				return Width;
			}
			set
			{
				Width = value;
			}
		}

		int IDesignControl.Height
		{
			get
			{
				return Height;
			}
			set
			{
				Height = value;
			}
		}

		#endregion
	}
}
