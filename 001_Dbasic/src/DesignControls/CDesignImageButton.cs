/*
 * Stands in, on the form designer, for an image button: a Panel that draws a background, an
 * optional picture and centered text, and writes itself to and reads itself from a one-line
 * "addimagebutton(...)@" text. Painting goes through an offscreen bitmap whose Graphics, g, is
 * created on the first paint and recreated in ChangeProperties when the control's size has
 * changed. Mouse and key input are handed to the owning frmDesign, which receives the drag state
 * fields by ref. SpecialProperties moves the transparency flag, image mode and picture path
 * between this control and frmDesign's shared editing widgets, and FromString or CopyControl build
 * new instances and add them to frmDesign.alControls.
 */
using System;
using Dbasic.DesignControls;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dbasic.DesignControls
{
    public class CDesignImageButton:Panel,IDesignControl
    {
        /// <summary>
        /// Font for the caption drawn in OnPaint; the first constructor builds a bold one, and
        /// FromString and CopyControl set it.
        /// </summary>
        Font fontVal;
        /// <summary>
        /// Drag state shared with frmDesign: mouseDown, px, py and mouseMode go by ref to
        /// mMouseDown and mMouseMove, mouseMove to the latter, and MouseUp clears both flags. While
        /// mouseDown is true OnPaint shows only a flat fill and the caption.
        /// </summary>
        bool mouseDown;
        bool mouseMove;
        bool enabledVal = true;
        bool visibleVal = true;
        /// <summary>
        /// When true, the picture's top-left pixel color is keyed out, and the area behind the
        /// picture comes from the parent's back color or the designer's background image.
        /// </summary>
        bool transparent = true;
        int px;
        int py;
        string nameVal;
        frmDesign frmDesign;
        /// <summary>
        /// Holds the color key used by every DrawImage of the picture; it is set or cleared
        /// whenever the picture or transparent changes.
        /// </summary>
        ImageAttributes imageAttr = new ImageAttributes();
        /// <summary>
        /// Starts at the same gray as the first constructor's BackColor; ChangeProperties copies
        /// BackColor and ForeColor into the two brushes.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.FromArgb(0xd4,0xd0,0xc8));
        SolidBrush textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Outline pen; PenColor sets it, and red turns on the outline and frmDesign.PaintRedPen in
        /// OnPaint.
        /// </summary>
        Pen pen = new Pen(Color.Black);
        /// <summary>
        /// Path of the picture; empty means no picture, and ToString writes it as it is.
        /// </summary>
        string picFile = "";
        frmDesign.MouseMode mouseMode;
        /// <summary>
        /// Compared case-insensitively in OnPaint: "ccenterimage" centers, "cstretchimage"
        /// stretches, and any other value draws the picture at natural size at the top left.
        /// </summary>
        string imageMode;
        /// <summary>
        /// Drawing surface for offscreen; the two are created together and disposed together.
        /// </summary>
        Graphics g;
        Bitmap offscreen;
        /// <summary>
        /// Picture loaded from picFile, or null when there is none.
        /// </summary>
        Bitmap bitmap;

        /// <summary>
        /// Builds a new 85x30 button with the default gray and centered image mode; the name is
        /// left for the caller, as CopyControl sets it afterwards.
        /// </summary>
        public CDesignImageButton(frmDesign frmDesign)
        {
            this.font = new Font(frmDesign.font.Name,frmDesign.Font.Size,FontStyle.Bold);

            this.Size = new Size(85,30);
            this.BackColor = Color.FromArgb(0xd4,0xd0,0xc8);

            this.frmDesign = frmDesign;

            this.MouseDown += CDesignButton_MouseDown;
            this.MouseMove += CDesignButton_MouseMove;
            this.MouseUp += CDesignButton_MouseUp;
            this.Resize += CDesignButton_Resize;

            this.imageMode = "cCenterImage";
        }

        /// <summary>
        /// Used by FromString: only the name, owner and event handlers are set here, and FromString
        /// assigns font, image mode and the remaining values right after.
        /// </summary>
        public CDesignImageButton(frmDesign frmDesign,string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            this.MouseDown += CDesignButton_MouseDown;
            this.MouseMove += CDesignButton_MouseMove;
            this.MouseUp += CDesignButton_MouseUp;
            this.Resize += CDesignButton_Resize;
        }

        /// <summary>
        /// Takes focus so OnKeyDown and OnKeyPress reach this control, marks it as the form's
        /// active control, then lets frmDesign handle the press with the shared drag state.
        /// </summary>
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

        /// <summary>
        /// Clears the drag flags; ChangeProperties then reallocates the buffer if the size changed
        /// and repaints, so the picture hidden while mouseDown was true comes back.
        /// </summary>
        void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            this.mouseMove = false;

            this.ChangeProperties();
        }

        /// <summary>
        /// Writes "addimagebutton(" and then frmDesign.Psik pieces: parent name in lower case,
        /// name, position, size, text, back and fore color as separate R, G and B values, image
        /// mode, picture path, the three flags, and the font size last, closed by ")@".
        /// </summary>
        public override string ToString()
        {
            string s = "addimagebutton" + "(";

            s += frmDesign.Psik(((IDesignControl)(Parent)).name.ToLower(CRunner.cul),true,false);
            s += frmDesign.Psik(name,true,false);
            s += frmDesign.Psik(Left,true);
            s += frmDesign.Psik(Top,true);
            s += frmDesign.Psik(Width,true);
            s += frmDesign.Psik(Height,true);
            s += frmDesign.Psik(Text,true,true);
            s += frmDesign.Psik(BackColor.R,true);
            s += frmDesign.Psik(BackColor.G,true);
            s += frmDesign.Psik(BackColor.B,true);
            s += frmDesign.Psik(ForeColor.R,true);
            s += frmDesign.Psik(ForeColor.G,true);
            s += frmDesign.Psik(ForeColor.B,true);
            s += frmDesign.Psik(imageMode,true,true);
            s += frmDesign.Psik(picFile,true,true);
            s += frmDesign.Psik(transparent.ToString(CRunner.cul),true,false);
            s += frmDesign.Psik(myEnabled.ToString(CRunner.cul),true,false);
            s += frmDesign.Psik(myVisible.ToString(CRunner.cul),true,false);

            s += frmDesign.Psik(font.Size.ToString(CRunner.cul),false,false);

            s += ")" + "@";
            return s;
        }

        /// <summary>
        /// Rebuilds a button from a string of the ToString form:
        /// CBuildDesigner.ImageButtonGetProperties splits out the values, the picture is reloaded
        /// from its path, and the button is attached to the control whose lower-cased name equals
        /// the parent value.
        /// </summary>
        public static void FromString(frmDesign _frmDesign,string s)
        {
            string parent;
            int left;
            int top;
            int width;
            int height;
            string name;
            Color backColor;
            Color foreColor;
            string imageMode;
            string picFile;

            bool isTransparent;
            bool enabled;
            bool visible;

            float size;
            string text;

            CBuildDesigner.ImageButtonGetProperties(s,
                out parent,
                out name,
                out left,
                out top,
                out width,
                out height,
                out text,
                out backColor,
                out foreColor,
                out imageMode,
                out picFile,
                out isTransparent,
                out enabled,
                out visible,
                out size);

            CDesignImageButton button = new CDesignImageButton(_frmDesign,name);
            button.Left = left;
            button.Top = top;
            button.Text = text;
            button.BackColor = backColor;
            button.ForeColor = foreColor;
            button.myEnabled = enabled;
            button.myVisible = visible;
            button.font = new Font(_frmDesign.font.Name,size,FontStyle.Bold);
            button.imageMode = imageMode;
            button.picFile = picFile;
            // No path means no picture; bitmap stays null and OnPaint skips the image step.
            if(picFile.Length > 0)
            {
                button.bitmap = CDesignImage.LoadPicture(picFile);
            }
            button.transparent = isTransparent;
            // Keys out the top-left pixel color, e.g. a picture with a white corner has every pure
            // white pixel drawn see-through.
            if(button.transparent == true && button.bitmap != null)
            {
                button.imageAttr.SetColorKey(button.bitmap.GetPixel(0,0),button.bitmap.GetPixel(0,0));
            }
            // ToString writes the parent name lower-cased, so the lookup compares lower-cased
            // names; if none matches, _parent stays null and the Controls.Add call throws.
            IDesignControl _parent = null;
            foreach(IDesignControl c in _frmDesign.alControls)
            {
                if(c.name.ToLower(CRunner.cul) == parent)
                {
                    _parent = c;
                    break;
                }
            }

            ((Control)_parent).Controls.Add(button);
            _frmDesign.alControls.Add(button);
            // Size is applied after the button has joined its parent and alControls, and
            // ChangeProperties then repaints.
            button.Width = width;
            button.Height = height;
            button.ChangeProperties();
        }

        /// <summary>
        /// Event names offered through EventsName; the array is static, so every instance returns
        /// the same one.
        /// </summary>
        protected static string[] events = {
                                     "ButtonDown",
                                     "ButtonUp",
                                     "Click"
                };

        /// <summary>
        /// The base background erase is skipped; OnPaint draws the background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            return; 
        }

        /// <summary>
        /// Copies BackColor and ForeColor into the brushes and, if a buffer exists but no longer
        /// matches the control's size, replaces it and its Graphics. Until the first paint
        /// offscreen is null and OnPaint creates it at the current size. The Resize handler only
        /// repaints, so a new size reaches the buffer through this method.
        /// </summary>
        public void ChangeProperties()
        {
            brush.Color = BackColor;
            textBrush.Color = ForeColor;
            if(offscreen != null && offscreen.Size != Size)
            {
                g.Dispose();
                offscreen.Dispose();

                offscreen = new Bitmap(Width,Height);
                g = Graphics.FromImage(offscreen);
            }

            this.Refresh();
        }

        /// <summary>
        /// Composes background and picture in offscreen and copies it to the screen, then draws the
        /// outline and caption straight onto the screen. While mouseDown is true the buffer is
        /// neither drawn into nor copied, and the control shows a flat BackColor fill with the
        /// caption.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if(offscreen == null)
            {
                offscreen = new Bitmap(Width,Height);
                g = Graphics.FromImage(offscreen);
            }
            if(mouseDown == true)
            {
                e.Graphics.FillRectangle(brush,0,0,Width,Height);
            }
            else
            {
                if(transparent == false)
                {
                    g.FillRectangle(brush,0,0,Width,Height);
                }
                else 
                {
                    // A transparent button inside a Panel, or with the designer's picture mode
                    // off, shows its parent's back color; otherwise it shows the slice of bgdImage
                    // that lies behind it.
                    if(Parent is Panel == true || frmDesign.picMode == false)
                    {
                        using(SolidBrush parentBrush = new SolidBrush(this.Parent.BackColor))
                        {
                            g.FillRectangle(parentBrush,0,0,Width,Height);
                        }
                    }
                    else
                    {
                        // bgdImage is stretched over the form, so x and y are form pixels per
                        // image pixel, and dividing by them maps the button's rectangle back into
                        // the image. E.g. form width 400 over image width 200 gives x = 2, and a
                        // button at Left 100, Width 80 copies image columns 50 to 89.
                        double x = ((double)frmDesign.Width)/((double)frmDesign.bgdImage.Width);
                        double y = ((double)frmDesign.Height)/((double)frmDesign.bgdImage.Height);
                        g.DrawImage(frmDesign.bgdImage,new Rectangle(0,0,Width,Height),new Rectangle((int)(Left/x),(int)(Top/y),(int)(Width/x),(int)(Height/y)),GraphicsUnit.Pixel);
                    }


                }
                
                if(bitmap != null && mouseDown == false)
                {
                    switch(imageMode.ToLower(CRunner.cul))
                    {
                        // Integer halves center the picture and may go negative: Width 85 with a
                        // 32-pixel picture gives x = 42 - 16 = 26, and Height 30 gives y = 15 - 16
                        // = -1, so one row is clipped.
                        case "ccenterimage":
                        {
                            g.DrawImage(bitmap,new Rectangle(Width/2-bitmap.Width/2,Height/2-bitmap.Height/2,bitmap.Width,bitmap.Height)
                                ,0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel,imageAttr);
                            break;
                        }
                        case "cstretchimage":
                        {
                            g.DrawImage(bitmap,new Rectangle(0,0,Width,Height),0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel,imageAttr);
                            break;
                        }
                        default:
                        {
                            g.DrawImage(bitmap,new Rectangle(0,0,bitmap.Width,bitmap.Height),0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel,imageAttr);
                            break;
                        }

                    }
                }
                if(mouseDown == false)
                {
                    e.Graphics.DrawImage(offscreen,0,0);
                }

            }

            // Only when PenColor has been set to red are the outline and frmDesign.PaintRedPen
            // drawn; the rectangle is one pixel short so its right and bottom edges stay inside
            // the control.
            if(this.pen.Color == Color.Red)
            {
                e.Graphics.DrawRectangle(pen,0,0,Width - 1,Height - 1);
                this.frmDesign.PaintRedPen(e,this);

            }
            // Caption centering, e.g. Width 85 and a measured text width of 45 give x = 20.
            SizeF sz = e.Graphics.MeasureString(Text, font);
            e.Graphics.DrawString(Text, font, textBrush, (Width - sz.Width) / 2, (this.Height - sz.Height) / 2);
        }

        /// <summary>
        /// Key input goes to frmDesign instead of the base handlers.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            frmDesign.MyKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            frmDesign.MyKeyPress(e);
        }

        /// <summary>
        /// Only repaints; the offscreen buffer is not resized here.
        /// </summary>
        void CDesignButton_Resize(object sender, EventArgs e) 
        {
            this.Refresh();
        }

        /// <summary>
        /// Releases the picture, the buffer and its Graphics, and the brushes, pen and
        /// ImageAttributes owned by this instance before the base Panel cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(bitmap != null)
            {
                bitmap.Dispose();

            }
            if(offscreen != null)
            {
                g.Dispose();
                offscreen.Dispose();
            }
            brush.Dispose();
            textBrush.Dispose();
            pen.Dispose();
            imageAttr.Dispose();
            base.Dispose(disposing);
        }

        public string name
        {
            get {return nameVal;}
            set {nameVal = value;}
        }

        public System.Drawing.Font font
        {
            get { return this.fontVal; }
            set { this.fontVal = value; }
        }

        /// <summary>
        /// Write-only; OnPaint compares the pen's color to red to decide on the outline.
        /// </summary>
        public Color PenColor
        {
            set {pen.Color = value;}
        }

        public string[] EventsName
        {
            get {return events;}
        }

        /// <summary>
        /// Designer-side flags written out by ToString; they are only stored and do not change the
        /// Panel's own Enabled or Visible.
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

        /// <summary>
        /// Makes a copy 10 pixels right and down in the same parent, with a fresh name from
        /// NextAvailableName. The Font object is shared, not copied, while the picture is loaded
        /// again from its path, so each button owns its own bitmap. The copy goes into alControls
        /// right after its parent; if the parent is not listed, IndexOf gives -1 and the copy goes
        /// first.
        /// </summary>
        public void CopyControl()
        {
            CDesignImageButton button = new CDesignImageButton(frmDesign);

            button.Left = this.Left + 10;
            button.Top = this.Top + 10;
            button.Text = Text;
            button.name = frmDesign.NextAvailableName("ImageButton");
            button.font = font;
            button.BackColor = BackColor;
            button.ForeColor = ForeColor;
            button.myEnabled = myEnabled;
            button.myVisible = myVisible;

            button.transparent = transparent;
            button.imageMode = imageMode;

            button.Parent = this.Parent;
            button.Width = Width;
            button.Height = Height;
            button.picFile = picFile;
            if(button.picFile != "")
            {
                button.bitmap = CDesignImage.LoadPicture(picFile);
            }
            // The copy starts with its own empty ImageAttributes, so its color key is set here
            // from its own loaded bitmap.
            if(transparent == false)
            {
                button.imageAttr.ClearColorKey();
            }
            else
            {
                if(button.bitmap != null)
                {
                    button.imageAttr.SetColorKey(button.bitmap.GetPixel(0,0),button.bitmap.GetPixel(0,0));
                }
            }
            
            int index = frmDesign.alControls.IndexOf(button.Parent);

            frmDesign.alControls.Insert(index+1,button);
            button.BringToFront();
            button.ChangeProperties();
        }
        /// <summary>
        /// With save, reads transparency, image mode and picture path from frmDesign's widgets into
        /// this button; then enables those widgets and fills them from the button when close is
        /// false, or disables and resets them when it is true. The shared check box reads
        /// "Transparent" while this button is edited and "Checked" afterwards.
        /// </summary>
        public void SpecialProperties(bool close,bool save)
        {
            if(save == true)
            {
                transparent = frmDesign.chkChecked.Checked;
                this.imageMode = frmDesign.cmbImageMode.SelectedItem.ToString();
                if(frmDesign.txtImage.Text.Length >0)
                {
                    // The picture is reloaded only when the path changed and CRunner.b4pDir is
                    // known; otherwise picFile keeps its old value.
                    if(frmDesign.txtImage.Text != this.picFile)
                    {
                        try
                        {
                            if(CRunner.b4pDir == "")
                            {
                                Form1.ShowSourceError("Unknown application directory. Please save the source code first.");
                            }
                            else
                            {
                                picFile = frmDesign.txtImage.Text;

                                // The old bitmap is disposed once the new one is in place. A load
                                // that fails gives null and clears the path too.
                                using(this.bitmap)
                                {
                                    this.bitmap = CDesignImage.LoadPicture(picFile);
                                }
                                if(this.bitmap == null)
                                {
                                    this.picFile = "";
                                }
                            }
                        }
                        catch
                        {
                            this.picFile = "";
                            Form1.ShowSourceError("Error loading image file.");
                        }
                    }
                }
                else
                {
                    // An empty path box removes the picture and disposes the old bitmap.
                    this.picFile = "";
                    if(this.bitmap != null)
                    {
                        this.bitmap.Dispose();
                    }
                    this.bitmap = null;
                }
                // The color key is set again after any change, so it follows the current picture
                // and transparency.
                if(this.transparent == false)
                {
                    this.imageAttr.ClearColorKey();
                }
                else if(bitmap != null)
                {
                    imageAttr.SetColorKey(bitmap.GetPixel(0,0),bitmap.GetPixel(0,0));
                }

            }

            frmDesign.txtImage.Enabled = !close;
            frmDesign.chkChecked.Enabled = !close;
            frmDesign.cmbImageMode.Enabled = !close;
            if(!close)
            {
                frmDesign.chkChecked.Text = "Transparent";
                frmDesign.chkChecked.Checked = transparent;
                frmDesign.txtImage.Text = picFile;
                frmDesign.cmbImageMode.SelectedItem = imageMode;
            }
            else
            {
                frmDesign.chkChecked.Text = "Checked";
                frmDesign.chkChecked.Checked = false;
                frmDesign.txtImage.Text = "";
                frmDesign.cmbImageMode.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Explicit IDesignControl members forward to the Panel's own position and size.
        /// </summary>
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
