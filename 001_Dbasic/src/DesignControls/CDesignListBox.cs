/*
 * Draws a list box on the form designer as a Panel that paints a white box with its name, and
 * keeps its items as newline-separated text in dataText. Mouse events pass the control's drag
 * state by reference to frmDesign, which moves or resizes it. ToString turns dataText into a
 * counted list of items in an addlistbox(...)@ script line. FromString rebuilds the control from
 * such a line and joins the items back into dataText. SpecialProperties moves dataText in and out
 * of the designer's shared txtData box while the control is selected.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
namespace Dbasic.DesignControls 
{
	public class CDesignListBox : Panel, IDesignControl
	{
		private Font fontVal;
		private static string[] events = {"GotFocus","LostFocus","SelectionChanged (Index, Value)"};
		bool mouseDown,mouseMove;
		int px,py;
		string nameVal; 
		frmDesign frmDesign;
		frmDesign.MouseMode mouseMode;

		bool enabledVal = true;
		bool visibleVal = true;

		public ArrayList alData = new ArrayList();
		/// <summary>
		/// Holds the items one per line, as edited in txtData; empty lines may appear here and are
		/// dropped by ToString.
		/// </summary>
		string dataText = "";

		SolidBrush brush = new SolidBrush(Color.White);
		SolidBrush textBrush = new SolidBrush(Color.Black);
		Pen pen = new Pen(Color.Black);

		public CDesignListBox(frmDesign frmDesign)
		{
			
			font = frmDesign.font;
			Size = new Size(80,50);

			this.BackColor = Color.White;
			this.frmDesign = frmDesign;
		
			SharedNew();
		}
		/// <summary>
		/// Used by FromString, which then sets BackColor, font and size; this constructor sets none
		/// of them.
		/// </summary>
		public CDesignListBox(frmDesign frmDesign, string name)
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

			// Text is emptied here; the items are kept in dataText, not in Text.
			Text = "";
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
			// Line ends are made CRLF first (a TextBox on Mono types LF alone).
			// Splitting on both CR and LF makes every CRLF give an empty piece between lines, so
			// only even indices are read. Empty lines are dropped and count is the number of items that
			// remain. Example: "a\r\nb" gives {"a","","b"}, so count is 2.
			string[] lines = LinesWords.CrLf(dataText).Split("\r\n".ToCharArray());
			string itemsText= "";
			int count = 0;
			for(int i=0;i<lines.Length;i+=2)
				if (lines[i] != "") 
				{
					count++;
					itemsText += frmDesign.Psik(lines[i],true,true);
				}

			string s;
			// The item count is written just before the items it counts. The font size is the last
			// field and the only one with the second Psik flag false.
			s =	"addlistbox("+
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
				frmDesign.Psik(count,true)+
				itemsText+
				frmDesign.Psik(font.Size.ToString(CRunner.cul),false,false)+
				")@";
			return s;
		}
		public static void FromString(frmDesign _frmDesign, string s)
		{
			int l,t,w,h;
			string p, n, text;
			Color bgColor, textColor;
			bool enabled,visible;
			string[] items;
			float fontSize;
			CBuildDesigner.ListBoxGetProperties(s,out p,out n,out l,out t,out w,out h,out text,out bgColor,out textColor, out enabled, out visible, out items, out fontSize);

			CDesignListBox listBox = new CDesignListBox(_frmDesign,n); 
			listBox.Left = l;
			listBox.Top = t;
			listBox.Text = text;
			listBox.myEnabled = enabled;	
			listBox.myVisible = visible;
			// Each item is prefixed with CRLF, then the first two characters are dropped. Example:
			// items a and b give "\r\na\r\nb", trimmed to "a\r\nb". With no items, dataText stays
			// empty and nothing is removed.
			foreach(string ss in items)
				listBox.dataText = listBox.dataText + "\r\n"+ss;
			if (items.Length >0)
				listBox.dataText = listBox.dataText.Remove(0,2);
			listBox.BackColor = bgColor;
			listBox.ForeColor = textColor;
			listBox.font =  new Font(_frmDesign.font.Name,fontSize,_frmDesign.font.Style);

			IDesignControl parentCtrl = null;
			foreach (IDesignControl id in _frmDesign.alControls)
			{
				if (id.name.ToLower(CRunner.cul) == p)
				{
					parentCtrl = id;
					break;
				}
			}
			((Control)parentCtrl).Controls.Add(listBox);

			_frmDesign.alControls.Add(listBox);
			listBox.Width = w;
			listBox.Height = h;
			listBox.ChangeProperties();
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)	{	}

		/// <summary>
		/// Update paints any pending invalid area, then Refresh repaints the whole control with the
		/// new brush colors.
		/// </summary>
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
			g.FillRectangle(brush,0,0,Width,Height);
			g.DrawRectangle(pen,0,0,Width-1,Height-1);
			// Only the control's name is drawn, not its items.
			g.DrawString(name,font,textBrush, 5,5);

			if (pen.Color == Color.Red) frmDesign.PaintRedPen(e,this);
		}
		/// <summary>
		/// Both key overrides are empty, so keys pressed while a list box has focus are not passed
		/// to the designer.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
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
			get { return CDesignListBox.events;}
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
		/// Copies the control at a 10-pixel offset with a new name, sharing the Font object and the
		/// item text, and inserts the copy just after its parent in alControls.
		/// </summary>
		public void CopyControl()
		{
			CDesignListBox l = new CDesignListBox(frmDesign);
			l.Left = Left+10;
			l.Top = Top+10;	
			l.name = frmDesign.NextAvailableName("ListBox");
			l.font = font;
			l.BackColor = BackColor;
			l.ForeColor= ForeColor;
			l.myEnabled = myEnabled;
			l.myVisible = myVisible;
			l.dataText = dataText;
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
				dataText = frmDesign.txtData.Text;
			}
			// While the list box is selected, txtText is disabled and txtData is enabled and holds
			// the items. Closing reverses both and empties txtData.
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
