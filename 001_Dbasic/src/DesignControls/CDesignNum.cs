/*
 * Draws a numeric up-down control on the form designer as a Panel showing its value, a border and
 * a scaled up-down bitmap at its right edge. Its height is not set from outside but recomputed
 * from the font on every paint. Mouse events pass the drag state by reference to frmDesign.
 * ToString writes an addnum(...)@ script line, and FromString rebuilds a control from one. While
 * the control is selected, SpecialProperties reuses the designer's image box for the maximum and
 * relabels the text box as the value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Dbasic.DesignControls 
{
	public class CDesignNum : Panel, IDesignControl
	{
		private Font fontVal;
		private static string[] events = {"ValueChanged"};
		bool mouseDown,mouseMove;
		int px,py;
		string nameVal; 
		frmDesign frmDesign;
		frmDesign.MouseMode mouseMode;

		/// <summary>
		/// Upper limit written to the script: 100 for a new control, or the value read from the
		/// script line in FromString.
		/// </summary>
		int max;
		Bitmap bmpUpDown;
		bool enabledVal = true;
		bool visibleVal = true;
		Rectangle destRect = new Rectangle();
		/// <summary>
		/// sourceRect covers the whole bitmap; destRect is its scaled size, placed at the right
		/// edge in OnPaint.
		/// </summary>
		Rectangle sourceRect = new Rectangle();
		SolidBrush brush = new SolidBrush(Color.White);
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);

		public CDesignNum(frmDesign frmDesign)
		{
			
			font = frmDesign.font;
			Size = new Size(60,25);

			this.BackColor = Color.White;
			this.frmDesign = frmDesign;
			this.max = 100;

			SharedNew();
		}
		/// <summary>
		/// Used by FromString; it sets no font, size, back color or max of its own.
		/// </summary>
		public CDesignNum(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
	
			SharedNew();
		}
		private void SharedNew()
		{
			MouseDown+=new MouseEventHandler(CDesignButton_MouseDown);
			MouseMove+=new MouseEventHandler(CDesignButton_MouseMove);
			MouseUp+=new MouseEventHandler(CDesignButton_MouseUp);
			Resize+=new EventHandler(CDesignButton_Resize);
			// The bitmap is loaded from the application folder for each control created, and
			// released in Dispose.
			bmpUpDown = new Bitmap(System.IO.Path.Combine(CReturnPath.AppPath(),"numupdown.bmp"));
			sourceRect.X = 0;
			sourceRect.Y = 0;
			sourceRect.Width = bmpUpDown.Width;
			sourceRect.Height = bmpUpDown.Height;
			destRect.X = 0;
			destRect.Y = 0;
			// The drawn arrows are scaled by CRunner's factors; for example, a 16-pixel-wide
			// bitmap with scaleX 1.5 is drawn 24 pixels wide.
			destRect.Width = (int)(sourceRect.Width * CRunner.scaleX);
			destRect.Height = (int)(sourceRect.Height * CRunner.scaleY);

			Text = "";
		}
		protected override void Dispose(bool disposing)
		{
			if (bmpUpDown != null) bmpUpDown.Dispose();
			base.Dispose(disposing);
		}

		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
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
			s =	"addnum("+
				frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false)+
				frmDesign.Psik(name,true,false)+
				frmDesign.Psik(Left,true)+
				frmDesign.Psik(Top,true)+
				frmDesign.Psik(Width,true)+
				frmDesign.Psik(int.Parse(Text,CRunner.cul),true)+
				frmDesign.Psik(max,true)+
				frmDesign.Psik(BackColor.R,true)+
				frmDesign.Psik(BackColor.G,true)+					
				frmDesign.Psik(BackColor.B,true)+				
				frmDesign.Psik(myEnabled.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(myVisible.ToString(CRunner.cul),false,false) +
				")@"
				;
			return s;
		}
		public static void FromString(frmDesign _frmDesign, string s)
		{
			int l,t,w,val,max;
			string p,n;
			Color bgColor ;
			bool enabled,visible;
			CBuildDesigner.NumUpDownGetProperties(s,out p,out n,out l,out t,out w,out val, out max, out bgColor, out enabled, out visible); 

			CDesignNum numUpDown = new CDesignNum(_frmDesign,n); 
			numUpDown.Left = l;
			numUpDown.Top = t;
			numUpDown.Text = val.ToString(CRunner.cul);
			numUpDown.myEnabled = enabled;	
			numUpDown.myVisible = visible;
			numUpDown.BackColor = bgColor;
			numUpDown.max = max;
			numUpDown.font = _frmDesign.font;
			IDesignControl parentCtrl = null;
			foreach (IDesignControl id in _frmDesign.alControls)
			{
				if (id.name.ToLower(CRunner.cul) == p)
				{
					parentCtrl = id;
					break;
				}
			}
			((Control)parentCtrl).Controls.Add(numUpDown);
			_frmDesign.alControls.Add(numUpDown);
			// Only the width is restored; OnPaint derives the height.
			numUpDown.Width = w;
			numUpDown.ChangeProperties();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)	{	}
		public void ChangeProperties()
		{
			brush.Color = BackColor;
			textBrush.Color = ForeColor;
			Update();
			Refresh();
		}
		protected override void OnPaint(PaintEventArgs e)
		{			
			Graphics g = e.Graphics;
			SizeF size;
			if (Text.Length>= 1)
				size = g.MeasureString(Text,font);
			else
				size = g.MeasureString("T",font);
			// Height is 1.5 times the measured text height, but at least 15. Example: a measured
			// height of 13 gives 19, and the text is drawn at y (19 - 13) / 2 = 3. An empty Text
			// is measured as "T".
			Height =Math.Max((int)(size.Height*1.5),15);
			destRect.Height = Height;
			// Moves the bitmap to the right edge; its width was fixed in SharedNew.
			destRect.X = Width - destRect.Width;
			g.FillRectangle(brush,0,0,Width,Height);
			g.DrawRectangle(pen,0,0,Width-1,Height-1);
			g.DrawString(Text,font,textBrush, 1,(int)(Height - size.Height)/2);
			g.DrawImage(bmpUpDown,destRect,sourceRect,GraphicsUnit.Pixel);

			// A red pen calls the designer's width-only red-pen painter.
			if (pen.Color == Color.Red) frmDesign.PaintRedPenOnlyWidth(e,this);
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

		public Color PenColor
		{
			set {pen.Color = value;}
		}
		public Font font
		{
			get {return fontVal;}
			set {fontVal = value;}

		}
		public string[] EventsName
		{
			get { return CDesignNum.events;}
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
		/// Copies the control at a 10-pixel offset with a new name and the same Font object, max
		/// and value, and inserts it right after its parent in alControls.
		/// </summary>
		public void CopyControl()
		{
			CDesignNum l = new CDesignNum(frmDesign);
			l.Left = Left+10;
			l.Top = Top+10;	
			l.name = frmDesign.NextAvailableName("Num");
			l.font = font;
			l.BackColor = BackColor;
			l.max = max;
			l.Text = Text;
			l.myEnabled = myEnabled;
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
			if (save)
			{
				// A maximum that is not an integer falls back to 100.
				try
				{
					max = int.Parse(frmDesign.txtImage.Text,CRunner.cul);
				}
				catch
				{
					max = 100;
				}
				// The value box is only checked here: a non-integer sets Text to "0", while a
				// valid one leaves Text unchanged in this method.
				try
				{
					int.Parse(frmDesign.txtText.Text,CRunner.cul);
				}
				catch
				{
					Text = "0";
				}

			}
			// While the control is selected, the font color and size boxes are disabled, txtImage
			// holds the maximum, and the labels read Value and Maximum. Closing restores the Text
			// and Image File labels.
			frmDesign.txtFontColor.Enabled = close;
			frmDesign.txtFontSize.Enabled = close;
			frmDesign.txtImage.Enabled = !close;
			if (!close)
			{
				frmDesign.txtImage.Text = max.ToString(CRunner.cul);
				frmDesign.lblText.Text	= "Value:";
				frmDesign.lblImage.Text = "Maximum: ";
			}
			else
			{
				frmDesign.txtImage.Text = "";
				frmDesign.lblText.Text	= "Text:";
				frmDesign.lblImage.Text = "Image File:";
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
