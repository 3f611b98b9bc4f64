/*
 * Shows an open-file dialog on the design surface as a fixed 25 by 25 square with a bitmap from
 * the application folder, and keeps the dialog's filter string in Text. Mouse presses and drags go
 * to the owning frmDesign's mMouseDown and mMouseMove, along with this control's own drag fields.
 * ToString writes an addopendialog record. FromString reads one back and attaches the new control
 * to the parent it finds by name in the form's alControls list.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Dbasic.DesignControls
{
    public class CDesignOpenDialog : Panel, IDesignControl
    {
        Font fontVal;

        /// <summary>
        /// These drag fields belong to this control, but only the form's mMouseDown and mMouseMove
        /// read and change them, through ref arguments. px and py keep their values between those
        /// calls, and MouseUp clears the two flags.
        /// </summary>
        bool mouseDown;
        bool mouseMove;
        int px, py;

        string nameVal;
        bool enabledVal, visibleVal;

        frmDesign frmDesign;
        frmDesign.MouseMode mouseMode;

        SolidBrush brush = new SolidBrush(Color.Black);
        Pen pen = new Pen(Color.Black);
        Bitmap pic;

        protected static string[] events = new string[1] {"None"};

        public CDesignOpenDialog(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;
            // This is the default filter for a new dialog. The named constructor leaves Text for
            // FromString to fill.
            Text = "All Files|*.*";
            SharedNew();
        }

        public CDesignOpenDialog(frmDesign frmDesign, string name)
        {
            this.frmDesign = frmDesign;
            this.name = name;

            SharedNew();
        }

        /// <summary>
        /// Both constructors share this setup. frmDesign must be assigned before it runs, because
        /// the font is read from the form.
        /// </summary>
        void SharedNew()
        {
            BackColor = Color.Brown;
            ForeColor = Color.Black;

            Size = new Size(25, 25);

            font = frmDesign.font;

            MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            Resize += new System.EventHandler(this.CDesignButton_Resize);

            pic = new Bitmap(Path.Combine(CReturnPath.AppPath(), "SAVE.BMP"));
        }

        protected override void Dispose(bool disposing)
        {
            if (pic != null)
            {
                pic.Dispose();
            }
            base.Dispose(disposing);
        }

        void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Taking focus and becoming the form's ActiveControl comes before the shared press
            // handling, so one press does both.
            Focus();
            frmDesign.ActiveControl = this;

            frmDesign.mMouseDown(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown);
        }

        void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
        }

        void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
            mouseMove = false;

            Refresh();
        }

        void CDesignButton_Resize(object sender, System.EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Writes the record FromString reads back: the parent's name lower-cased with CRunner.cul,
        /// then name, Left, Top and the filter text. Only the last field passes false as Psik's
        /// second argument. Parent must implement IDesignControl, or the cast throws.
        /// </summary>
        public override string ToString()
        {
            return "addopendialog(" +
                frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false) +
                frmDesign.Psik(name, true, false) +
                frmDesign.Psik(Left, true) +
                frmDesign.Psik(Top, true) +
                frmDesign.Psik(Text, false, false) +
                ")@";
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {

            string name, parentName;
            int x, y;

            string text;

            CBuildDesigner.OpenDialogGetProperties(s, out parentName, out name, out x, out y, out text);

            CDesignOpenDialog dialog = new CDesignOpenDialog(_frmDesign, name);

            dialog.Left = x;
            dialog.Top = y;
            dialog.Text = text;

            IDesignControl panel = null;

            // parentName is compared with each lower-cased name, which matches the lower-cased
            // parent name ToString writes, and the first match wins. The parent's record must be
            // loaded first, because a null panel cannot take the Add below.
            foreach (IDesignControl control in _frmDesign.alControls)
                if (control.name.ToLower(CRunner.cul) == parentName)
                {
                    panel = control;
                    break;
                }

            ((Control)panel).Controls.Add(dialog);
            _frmDesign.alControls.Add(dialog);

            dialog.ChangeProperties();

        }

        /// <summary>
        /// Left empty so no background is erased, since OnPaint fills the whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public void ChangeProperties()
        {
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The size is pinned on every paint, so a Width or Height set elsewhere is undone at
            // the next repaint, including the one CopyControl copies.
            Width = 25;
            Height = 25;

            Graphics g = e.Graphics;

            g.FillRectangle(brush, 0, 0, Width, Height);
            g.DrawImage(pic, 0, 0);

            // A border appears only while PenColor has set the pen to red. Any other colour shows
            // the bitmap alone.
            if (pen.Color == Color.Red)
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }

        public string name
        {
            get { return nameVal; }
            set { nameVal = value; }
        }

        public Font font
        {
            get { return fontVal; }
            set { fontVal = value; }
        }

        public Color PenColor
        {
            set { pen.Color = value; }
        }

        public string[] EventsName
        {
            get { return events; }
        }

        public bool myEnabled
        {
            get { return enabledVal; }
            set { enabledVal = value; }
        }

        public bool myVisible
        {
            get { return visibleVal; }
            set { visibleVal = value; }
        }

        /// <summary>
        /// The copy is offset 10 pixels, so (30, 40) becomes (40, 50). It keeps the filter and
        /// font, takes a fresh name from NextAvailableName and joins the same parent. It goes into
        /// alControls right after the parent, or at index 0 when IndexOf returns -1.
        /// </summary>
        public void CopyControl()
        {
            CDesignOpenDialog dialog = new CDesignOpenDialog(this.frmDesign);

            dialog.Left = Left + 10;
            dialog.Top = Top + 10;

            dialog.Text = Text;
            dialog.name = this.frmDesign.NextAvailableName("OpenDialog");

            dialog.font = font;

            dialog.Parent = Parent;
            dialog.Width = this.Width;
            dialog.Height = this.Height;

            int index = frmDesign.alControls.IndexOf(dialog.Parent);

            frmDesign.alControls.Insert(index + 1, dialog);
            dialog.BringToFront();

            dialog.ChangeProperties();
        }

        /// <summary>
        /// With close false, the colour, font, enable and visible fields of the form are disabled
        /// and the text label reads Filter:. With close true, they are enabled again and the label
        /// goes back to Text:.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.txtFontColor.Enabled = close;
            frmDesign.txtFontSize.Enabled = close;

            frmDesign.chkEnable.Enabled = close;
            frmDesign.chkVisible.Enabled = close;
            frmDesign.txtColor.Enabled = close;

            if (!close)
            {
                frmDesign.lblText.Text = "Filter:";
            }
            else
            {
                frmDesign.lblText.Text = "Text:";
            }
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

    }
}
