/*
 * Stands in, on the form designer, for an image list: a Panel that draws a box with its name and
 * keeps a newline-separated list of image file names in dataText. ToString writes the control and
 * its non-empty lines as "addimagelist(...)@", and FromString rebuilds it, joining the items back
 * into dataText and attaching it to its parent. SpecialProperties moves dataText to and from
 * frmDesign's shared txtData box.
 */
using System;
using Dbasic.DesignControls;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignImageList:Panel,IDesignControl
    {
        Font fontVal;
        /// <summary>
        /// Drag state passed by ref to frmDesign.mMouseDown and mMouseMove; MouseUp clears the two
        /// flags.
        /// </summary>
        bool mouseDown;
        bool mouseMove;
        int px;
        int py;

        bool enabledVal = true;
        bool visibleVal = true;
        string nameVal;
        frmDesign frmDesign;
        SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
        SolidBrush textBrush = new SolidBrush(Color.Black);
        Pen pen = new Pen(Color.Black);
        frmDesign.MouseMode mouseMode;
        /// <summary>
        /// Image file names, one per line; SpecialProperties, FromString and CopyControl set it.
        /// </summary>
        string dataText = "";

        public CDesignImageList(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;

            SharedNew();
        }

        public CDesignImageList(frmDesign frmDesign,string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;

            SharedNew();
        }
        /// <summary>
        /// Setup common to both constructors: event handlers, empty Text, the designer's font, an
        /// 80x25 size and a WhiteSmoke background that matches brush.
        /// </summary>
        void SharedNew()
        {
            this.MouseDown += CDesignButton_MouseDown;
            this.MouseMove += CDesignButton_MouseMove;
            this.MouseUp += CDesignButton_MouseUp;
            this.Resize += CDesignButton_Resize;
            this.Text = "";
            this.font = frmDesign.font;
            
            this.Size = new Size(80,25);
            this.BackColor = Color.WhiteSmoke;
        }

        void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            frmDesign.ActiveControl = this;

            frmDesign.mMouseDown(this,ref px,ref py,e.X,e.Y,ref mouseMode,ref mouseDown);
                
        }
        void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown,ref mouseMove);
        }

        void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            this.mouseMove = false;
        }

        public override string ToString()
        {
            // Line ends are made CRLF first (a TextBox on Mono types LF alone, and NewLine is LF
            // there). Splitting on both newline characters yields an empty entry between each
            // CR/LF pair, so only every second entry is read; e.g. "a\r\nb" gives {"a","","b"} and
            // picks "a" and "b".
            string[] items = LinesWords.CrLf(dataText).Split("\r\n".ToCharArray());
            string itemsStr = "";
            int count = 0;
            // Blank lines are dropped from the count: "a\r\n\r\nb" splits to {"a","","","","b"},
            // the even entries are "a", "" and "b", so count is 2 and only "a" and "b" are
            // written.
            for (int i = 0; i <= (items.Length - 1); i = (i + 2))
            {
                if ((items[i] != ""))
                {
                    count++;
                    itemsStr += this.frmDesign.Psik(items[i],true,true);
                }

            }

            // Layout: parent name lower-cased, name, position, size, item count, the items, then a
            // final 0.
            string s = "addimagelist" + "(";

            s += frmDesign.Psik(((IDesignControl)(Parent)).name.ToLower(CRunner.cul),true,false);
            s += frmDesign.Psik(name,true,false);
            s += frmDesign.Psik(Left,true);
            s += frmDesign.Psik(Top,true);
            s += frmDesign.Psik(Width,true);
            s += frmDesign.Psik(Height,true);
            s += frmDesign.Psik(count, true);
            s += itemsStr;

            s += frmDesign.Psik(0,false);

            s += ")" + "@";
            return s;
        }

        /// <summary>
        /// Rebuilds a list from a string of the ToString form, with
        /// CBuildDesigner.ImageListGetProperties returning the items as an array.
        /// </summary>
        public static void FromString(frmDesign _frmDesign,string s)
        {
            string parent;
            int left;
            int top;
            int width;
            int height;
            string name;
            string[] items;

            CBuildDesigner.ImageListGetProperties(s,out parent,out name,out left,out top,
                out width,out height,out items);

            CDesignImageList list = new CDesignImageList(_frmDesign,name);
            list.Left = left;
            list.Top = top;
            // The font is always rebuilt at size 9 from the designer's font name and style.
            list.font = new Font(_frmDesign.font.Name,9,_frmDesign.font.Style);

            IDesignControl _parent = null;
            // Each item is prefixed with NewLine and the leading one is removed afterwards, e.g.
            // {"x.png","y.png"} gives "x.png", NewLine, "y.png". With no items the removal is
            // skipped, since removing from an empty string would throw.
            foreach(string item in items)
            {
                list.dataText = list.dataText + Environment.NewLine + item;
            }
            if(items.Length > 0)
            {
                list.dataText = list.dataText.Remove(0,Environment.NewLine.Length);
            }

            // Matches on lower-cased names; with no match _parent stays null and the Controls.Add
            // call throws.
            foreach(IDesignControl c in _frmDesign.alControls)
            {
                if(c.name.ToLower(CRunner.cul) == parent)
                {
                    _parent = c;
                    break;
                }
            }

            ((Control)_parent).Controls.Add(list);
            _frmDesign.alControls.Add(list);
            list.Width = width;
            list.Height = height;
            list.ChangeProperties();
        }

        /// <summary>
        /// Single entry returned by EventsName.
        /// </summary>
        static string[] events = {
                                     "None"
                                };

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            return; 
        }

        /// <summary>
        /// Update first paints any pending invalid area, then Refresh repaints with the new brush
        /// colors.
        /// </summary>
        public void ChangeProperties()
        {
            brush.Color = BackColor;
            textBrush.Color = ForeColor;

            base.Update();
            this.Refresh();
        }

        /// <summary>
        /// Paints everything itself: a BackColor fill, a pen outline, and the control's name, not
        /// Text, at (5,5). When the pen is red, frmDesign.PaintRedPen is also called.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.FillRectangle(brush,0,0,Width,Height);
            g.DrawRectangle(pen,0,0,Width-1,Height-1);
            g.DrawString(name,font,textBrush,5,5);
            if(this.pen.Color == Color.Red)
            {
                this.frmDesign.PaintRedPen(e,this);
            }
        }

        /// <summary>
        /// Empty overrides: key events are neither handled nor passed to the base class or to
        /// frmDesign.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
        }

        void CDesignButton_Resize(object sender, EventArgs e) 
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
            get { return this.fontVal; }
            set { this.fontVal = value; }
        }

        public string[] EventsName
        {
            get {return events;}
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
        /// Copies as the image button does: offset by 10, a new name, the shared Font, dataText
        /// carried over, inserted after the parent in alControls, or first if the parent is not
        /// listed.
        /// </summary>
        public void CopyControl()
        {
            CDesignImageList list = new CDesignImageList(frmDesign);

            list.Left = this.Left + 10;
            list.Top = this.Top + 10;
            list.name = frmDesign.NextAvailableName("ImageList");
            list.font = font;
            list.BackColor = BackColor;
            list.ForeColor = ForeColor;
            list.myEnabled = myEnabled;
            list.myVisible = myVisible;
            list.dataText = dataText;

            list.Parent = this.Parent;
            list.Width = Width;
            list.Height = Height;

            int index = frmDesign.alControls.IndexOf(list.Parent);

            frmDesign.alControls.Insert(index+1,list);
            list.BringToFront();
            list.ChangeProperties();
        }

        /// <summary>
        /// With save, takes txtData's text as the new list. The text, color, font size, enable and
        /// visible widgets are enabled only when close is true and txtData only when it is false,
        /// so they swap while this list is edited; lblData reads "Image Files" during editing and
        /// "Data" afterwards.
        /// </summary>
        public void SpecialProperties(bool close,bool save)
        {
            if(save == true)
            {
                this.dataText = frmDesign.txtData.Text;
            }
            
            frmDesign.txtText.Enabled = close;
            frmDesign.txtColor.Enabled = close;
            frmDesign.txtFontColor.Enabled = close;
            frmDesign.txtFontSize.Enabled = close;
            frmDesign.chkEnable.Enabled = close;
            frmDesign.chkVisible.Enabled = close;

            frmDesign.txtData.Enabled = !close;
            if(!close)
            {
                frmDesign.txtData.Text = dataText;
                frmDesign.lblData.Text = "Image Files";
            }
            else
            {
                frmDesign.txtData.Text = "";
                frmDesign.lblData.Text = "Data";
            }
        }
        int IDesignControl.Top
        {
            get { return Top; }
            set {Top = value;}
        }
        int IDesignControl.Left
        {
            get { return Left; }
            set {Left = value;}
        }
        int IDesignControl.Width
        {
            get { return Width; }
            set {Width = value;}
        }
        int IDesignControl.Height
        {
            get { return Height; }
            set {Height = value;}
        }
    }
}
