/*
 * Stands in for a combo box on the form designer: a Panel that paints a text field with a
 * down-arrow bitmap at its right edge and forwards mouse and key input to frmDesign. Its list
 * entries live in dataText as lines separated by "\r\n", and SpecialProperties exchanges them with
 * frmDesign.txtData. ToString writes an "addcombo(...)@" entry holding the entry count followed by
 * the non-empty entries. FromString rebuilds dataText from the array that
 * CBuildDesigner.ComboGetProperties returns. Height cannot be set freely, because each paint sets
 * it from the font's text height.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Dbasic.DesignControls 
{
	public class CDesignCombo : System.Windows.Forms.Panel, IDesignControl
	{
		Font fontVal;
		SolidBrush brush = new SolidBrush(Color.White);
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);
		bool mouseDown;
		bool mouseMove;
		int px, py;
		frmDesign.MouseMode mouseMode;
		/// <summary>
		/// The arrow image is loaded from the application folder in SharedNew and released in
		/// Dispose.
		/// </summary>
		private Bitmap bmpDownArrow;
		/// <summary>
		/// destRect is where the arrow is drawn; sourceRect covers the whole bitmap.
		/// </summary>
		Rectangle destRect = new Rectangle();
		Rectangle sourceRect = new Rectangle();
		string nameVal;
		frmDesign frmDesign;
		bool enabledVal=true;
		bool visibleVal=true;
		public ArrayList alData = new ArrayList();
		/// <summary>
		/// The list entries, one per line; an empty string means there are none.
		/// </summary>
		string dataText = "";

		/// <summary>
		/// A new combo shares the designer's Font object and gets a white face at 60 by 25.
		/// </summary>
		public CDesignCombo( frmDesign frmDesign )
		{
			this.font = frmDesign.font;
			Size = new Size( 60, 25 );
			BackColor = Color.White;

			this.frmDesign = frmDesign;
			SharedNew();
		}
		/// <summary>
		/// Used by FromString, which sets the font, colours, position and entries afterwards.
		/// </summary>
		public CDesignCombo( frmDesign frmDesign, string name )
		{
			this.name = name;
			this.frmDesign = frmDesign;
			SharedNew();

		}
		/// <summary>
		/// Both constructors call this. The arrow's drawn size is the bitmap size times
		/// CRunner.scaleX and scaleY; OnPaint then sets its X and its height again.
		/// </summary>
		private void SharedNew()
		{
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);

			bmpDownArrow = new Bitmap(Path.Combine(CReturnPath.AppPath(),"picdownarrow.bmp"));
			sourceRect.X=0;
			sourceRect.Y=0;
			sourceRect.Width = bmpDownArrow.Width;
			sourceRect.Height = bmpDownArrow.Height;

			destRect.X=0;
			destRect.Y=0;
			destRect.Width = (int)(sourceRect.Width*CRunner.scaleX);
			destRect.Height = (int)(sourceRect.Height*CRunner.scaleY);
            
			// The combo starts with empty text, so OnPaint measures "T" instead.
			this.Text="";
		}
		protected override void Dispose(bool disposing)
		{
			// This control owns the arrow bitmap.
			if (bmpDownArrow != null) bmpDownArrow.Dispose();
			base.Dispose(disposing);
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
			// Line ends are made "\r\n" first (a TextBox on Mono types "\n" alone). Splitting on
			// both '\r' and '\n' gives an empty piece between each pair, so only every second item
			// is an entry: "a\r\nb" becomes [a, "", b].
			string[] arr = LinesWords.CrLf(dataText).Split("\r\n".ToCharArray());
			string sdata="";
			int n=0;
			// Empty lines are dropped and not counted, so n always equals the number of entries in
			// sdata. For example, "a\r\n\r\nb" splits into [a, "", "", "", b]; stepping by 2
			// visits a, "" and b, giving n = 2.
			for(int i=0; i<arr.Length; i+=2)
			{
				if(arr[i] == "") continue;
				n++;
				sdata += frmDesign.Psik(arr[i], true, true);
			}

			string s;
			// The count comes before the entries so the reader knows how many follow; field order
			// must match ComboGetProperties.
			s = "addcombo(" + 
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
				frmDesign.Psik( n, true)+
				sdata+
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
			string[] arr;

			CBuildDesigner.ComboGetProperties( s, out parent, out  name, out  left, out  top, out  width, out  height, out  text,
				out  backColor, out  foreColor, out  enabled, out  visible, out  arr, out  fontSize);

			CDesignCombo ctrl = new CDesignCombo(_frmDesign, name);
			ctrl.Left = left;
			ctrl.Top = top;
			ctrl.Text = text;
			ctrl.myEnabled = enabled;
			ctrl.myVisible = visible;
			// Each entry gets a leading "\r\n", and then the first two characters are removed: [a,
			// b] gives "\r\na\r\nb" and then "a\r\nb". An empty array leaves dataText empty.
			foreach (string a in arr)
			{
				ctrl.dataText = ctrl.dataText + "\r\n" + a;
			}
			if (arr.Length>0)
			{
				ctrl.dataText = ctrl.dataText.Remove(0,2);
			}
			ctrl.BackColor = backColor;
			ctrl.ForeColor = foreColor;
			// The font keeps the designer font's style, and only the size comes from the entry.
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

			// The next OnPaint replaces the height set here.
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
			// Update handles any pending paint before Refresh redraws with the new brushes.
			this.Update();

			Refresh();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			SizeF szt;
			// Measuring "T" when the text is empty keeps the height based on the font.
			if (this.Text.Length >= 1) 
			{
				szt = g.MeasureString(this.Text, font);
			} 
			else 
			{
				szt = g.MeasureString("T", font);
			}
			// Height is 1.5 times the text height, with a minimum of 15: a text height of 13 gives
			// (int)19.5 = 19. The arrow fills the full height and sits against the right edge, so
			// Width 60 with an arrow 16 wide gives X = 44.
			this.Height = System.Math.Max((int)(szt.Height*1.5), 15);
			destRect.Height = this.Height;
			destRect.X = this.Width-destRect.Width;


			g.FillRectangle(brush, 0, 0, Width, Height);
			g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			g.DrawString(base.Text, font, textBrush, 1,
				(int)((this.Height-szt.Height)/2) );
			g.DrawImage(bmpDownArrow, destRect, sourceRect, GraphicsUnit.Pixel);

			if (pen.Color == Color.Red) 
			{
				// The combo calls PaintRedPenOnlyWidth here, where the button and check box call
				// PaintRedPen.
				frmDesign.PaintRedPenOnlyWidth(e, this);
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
		public Color PenColor
		{
			set {pen.Color = value;}
		}
		public System.Drawing.Font font
		{
			get {return fontVal;}
			set {fontVal = value;}
		}
		/// <summary>
		/// These are the event names offered for a combo; SelectionChanged lists Index and Value.
		/// </summary>
		static string[] events = {"GotFocus", "LostFocus", "SelectionChanged (Index, Value)"};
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
			CDesignCombo ctrl;

			ctrl = new CDesignCombo(frmDesign);
			ctrl.Left = Left + 10;
			ctrl.Top = Top + 10;
			// The copy is offset by 10 pixels, gets the next free ComboBox name and shares this
			// Font object and these entries.
			ctrl.name = frmDesign.NextAvailableName("ComboBox");
			ctrl.font = font;
			ctrl.BackColor = BackColor;
			ctrl.ForeColor = ForeColor;
			ctrl.myEnabled = myEnabled;
			ctrl.myVisible = myVisible;
			ctrl.dataText = dataText;
			ctrl.Parent = Parent;
			ctrl.Width = Width;
			ctrl.Height = Height;

			// The copy is placed right after the parent in alControls, or first if IndexOf returns
			// -1.
			int parentIndex = frmDesign.alControls.IndexOf(ctrl.Parent);
			frmDesign.alControls.Insert(parentIndex+1, ctrl);

			ctrl.BringToFront();
			ctrl.ChangeProperties();

		}
		public void SpecialProperties(bool close, bool save)
		{
			// Saving must come first, because closing clears txtData below, and reading it
			// afterwards would lose the entries.
			if (save) 
			{
				dataText = frmDesign.txtData.Text;
			}
			// While the combo is open, txtText is disabled and txtData holds its entries; closing
			// reverses this and empties txtData.
			frmDesign.txtText.Enabled = close;
			frmDesign.txtData.Enabled = !close;
			if (!close) 
			{
				frmDesign.txtData.Text = dataText;
			} 
			else 
			{
				frmDesign.txtData.Text = "";
			}
		}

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
