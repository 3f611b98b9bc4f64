/*
 * Draws a resizable rectangle that sits directly on the form, filled with its BackColor and edged
 * in the same colour unless it is marked red. Mouse input goes to the form's shared mMouseDown and
 * mMouseMove, along with this control's drag fields. ToString writes an addpanel record with the
 * form's name as parent, the bounds, the colour and the two flags. FromString rebuilds the panel
 * on the form and lists it in alControls, where the other design controls' FromString look up
 * their parent by name.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dbasic.DesignControls
{
    public class CDesignPanel : Panel, IDesignControl
    {
        Font fontVal;

        bool mouseDown;
        bool mouseMove;
        int px, py;

        string nameVal;
        /// <summary>
        /// Both flags start true here, and ToString writes them as the last two fields.
        /// </summary>
        bool enabledVal = true, visibleVal = true;

        /// <summary>
        /// brush and pen follow BackColor only when ChangeProperties copies it, so code that
        /// changes BackColor must call ChangeProperties before the change shows.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.White);
        Pen pen = new Pen(Color.Blue);

        frmDesign frmDesign;
        frmDesign.MouseMode mouseMode;
        bool blnTransparent;

        /// <summary>
        /// Static, so every panel returns this same array from EventsName.
        /// </summary>
        protected static string[] events = new string[3] {"MouseDown (x,y)", "MouseMove (x,y)", "MouseUp (x,y)"};

        public CDesignPanel(frmDesign frmDesign)
        {
            Text = "";

            font = frmDesign.font;

            Size = new Size(80, 80);

            BackColor = Color.White;

            // The border starts in the background colour, so it cannot be seen until PenColor sets
            // it to red.
            pen.Color = BackColor;

            this.frmDesign = frmDesign;

            MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            Resize += new System.EventHandler(this.CDesignButton_Resize);
        }

        /// <summary>
        /// FromString uses this constructor. It sets no size or colour itself, because FromString
        /// applies position, colour, flags and size afterward.
        /// </summary>
        public CDesignPanel(frmDesign frmDesign, string name)
        {
            Text = "";
            this.name = name;

            font = frmDesign.font;

            this.frmDesign = frmDesign;


            MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            Resize += new System.EventHandler(this.CDesignButton_Resize);
        }

        void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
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

        public override string ToString()
        {
            // The parent field is the form's own name, lower-cased, which matches FromString
            // adding the panel to the form. The colour is written as its R, G and B bytes, the
            // flags are formatted with CRunner.cul, and only the last field passes false as Psik's
            // second argument.
            return "addpanel(" +
                frmDesign.Psik(frmDesign.name.ToLower(CRunner.cul), true, false) +
                frmDesign.Psik(name, true, false) +
                frmDesign.Psik(Left, true) +
                frmDesign.Psik(Top, true) +
                frmDesign.Psik(Width, true) +
                frmDesign.Psik(Height, true) +
                frmDesign.Psik(BackColor.R, true) +
                frmDesign.Psik(BackColor.G, true) +
                frmDesign.Psik(BackColor.B, true) +
                frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false) +
                frmDesign.Psik(myVisible.ToString(CRunner.cul), false, false) +
                ")@";
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {
            int x, y, width, height;
            string name, parentName;
            Color color;

            bool enabled, visible;

            CBuildDesigner.PanelGetProperties(s, out parentName, out name, out x, out y, out width, out height, out color, out enabled, out visible);

            CDesignPanel panel = new CDesignPanel(_frmDesign, name);

            panel.Left = x;
            panel.Top = y;

            panel.BackColor = color;
            panel.myEnabled = enabled;
            panel.myVisible = visible;

            // The panel is added to the form's own Controls and appended to alControls. Child
            // records loaded later find it there by its lower-cased name.
            _frmDesign.Controls.Add(panel);
            _frmDesign.alControls.Add(panel);

            panel.Width = width;
            panel.Height = height;

            panel.ChangeProperties();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public void ChangeProperties()
        {
            brush.Color = this.BackColor;
            pen.Color = this.BackColor;

            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Any pen colour other than red is reset to BackColor, so the edge blends with the
            // fill and only the red state shows a visible border.
            if (pen.Color != Color.Red)
            {
                pen.Color = this.BackColor;
            }
            if (blnTransparent)
            {
                g.DrawImage(frmDesign.bgdImage, new Rectangle(0, 0, this.Width, this.Height), this.Left, this.Top, this.Width, this.Height, GraphicsUnit.Pixel, new System.Drawing.Imaging.ImageAttributes());
            }
            else
            {
                g.FillRectangle(brush, 0, 0, Width, Height);
            }
            // The rectangle is one pixel short in each direction, because a pen rectangle of full
            // Width and Height would fall past the right and bottom edges.
            g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

            if (pen.Color == Color.Red)
            {
                // For the red state, the form's PaintRedPen draws on top of the finished panel.
                frmDesign.PaintRedPen(e, this);
            }
        }

        void CDesignButton_Resize(object sender, System.EventArgs e)
        {
            Refresh();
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
        /// Copies the shown properties except position: the copy is placed at (120, 120) within the
        /// parent and gets a new name from NextAvailableName. It goes into alControls right after
        /// the parent's entry, or at index 0 when IndexOf returns -1.
        /// </summary>
        public void CopyControl()
        {

            CDesignPanel panel = new CDesignPanel(this.frmDesign);

            panel.Left = 120;
            panel.Top = 120;

            panel.Text = Text;
            panel.name = this.frmDesign.NextAvailableName("Panel");

            panel.font = font;

            panel.BackColor = BackColor;
            panel.ForeColor = ForeColor;

            panel.myEnabled = myEnabled;
            panel.myVisible = myVisible;

            panel.Parent = this.Parent;
            panel.Width = this.Width;
            panel.Height = this.Height;

            int index = frmDesign.alControls.IndexOf(panel.Parent);

            frmDesign.alControls.Insert(index + 1, panel);
            panel.BringToFront();

            panel.ChangeProperties();
        }

        /// <summary>
        /// A panel draws no text, so only the text, font colour and font size fields are switched.
        /// They are disabled while close is false and enabled again when it is true.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.txtText.Enabled = close;
            frmDesign.txtFontColor.Enabled = close;
            frmDesign.txtFontSize.Enabled = close;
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
