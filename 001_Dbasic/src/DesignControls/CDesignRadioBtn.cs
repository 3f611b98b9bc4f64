/*
 * Draws a radio button on the design surface over a BackColor fill. A circle sits on the left, a
 * dot fills it when checkedVal is true, and Text is drawn beside it in ForeColor. Mouse presses
 * and drags go to the form's shared mMouseDown and mMouseMove, and keys go to MyKeyDown and
 * MyKeyPress. ToString writes an addradiobtn record with parent, bounds, text, colours, three
 * flags and font size. FromString reads it back under a parent found by name in alControls.
 * SpecialProperties moves the checked state between the control and the form's chkChecked box.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
    public class CDesignRadioBtn : Panel, IDesignControl
    {
        Font fontVal;

        bool mouseDown;
        bool mouseMove;
        int px, py;

        string nameVal;
        bool enabledVal = true, visibleVal = true;
        /// <summary>
        /// The checked state is drawn as the inner dot and serialized. In this class only
        /// FromString, CopyControl and SpecialProperties change it.
        /// </summary>
        bool checkedVal;

        /// <summary>
        /// brush and textBrush follow BackColor and ForeColor only when ChangeProperties or
        /// SetBackColorToParent copies them across.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.White);
        SolidBrush textBrush = new SolidBrush(Color.Black);
        Pen pen = new Pen(Color.Black);
        Pen circlePen = new Pen(Color.Black);
        SolidBrush circleBrush = new SolidBrush(Color.Black);
        SolidBrush innerCircleBrush = new SolidBrush(Color.White);

        frmDesign frmDesign;
        frmDesign.MouseMode mouseMode;

        protected static string[] events = {"Click"};

        public CDesignRadioBtn(frmDesign frmDesign)
        {
            font = frmDesign.font;

            Size = new Size(75, 25);

            // The control starts with the form's back colour, and brush is set as well because it
            // does not track BackColor by itself.
            BackColor = frmDesign.BackColor;
            brush.Color = BackColor;

            this.frmDesign = frmDesign;

            MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            Resize += new System.EventHandler(this.CDesignButton_Resize);
        }

        /// <summary>
        /// FromString uses this constructor. It sets no font, size or colours, so FromString
        /// supplies them, and the font must be set before the first paint measures text with it.
        /// </summary>
        public CDesignRadioBtn(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;

            MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            Resize += new System.EventHandler(this.CDesignButton_Resize);
        }

        /// <summary>
        /// Copies the parent's back colour and updates the fill brush to match. Call it only once
        /// the control has a Parent.
        /// </summary>
        public void SetBackColorToParent()
        {
            BackColor = Parent.BackColor;
            brush.Color = BackColor;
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
        }

        public override string ToString()
        {
            // The fields go in this order: parent name, name, Left, Top, Width, Height, Text, back
            // R G B, fore R G B, enabled, visible, checked, then font size. Text is the only field
            // that passes true as Psik's third argument, and only the last passes false as the
            // second.
            return "addradiobtn(" +
                frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false) +
                frmDesign.Psik(name, true, false) +
                frmDesign.Psik(Left, true) +
                frmDesign.Psik(Top, true) +
                frmDesign.Psik(Width, true) +
                frmDesign.Psik(Height, true) +
                frmDesign.Psik(Text, true, true) +
                frmDesign.Psik(BackColor.R, true) +
                frmDesign.Psik(BackColor.G, true) +
                frmDesign.Psik(BackColor.B, true) +
                frmDesign.Psik(ForeColor.R, true) +
                frmDesign.Psik(ForeColor.G, true) +
                frmDesign.Psik(ForeColor.B, true) +
                frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false) +
                frmDesign.Psik(myVisible.ToString(CRunner.cul), true, false) +
                frmDesign.Psik(checkedVal.ToString(CRunner.cul), true, false) +
                frmDesign.Psik(font.Size.ToString(CRunner.cul), false, false) +
                ")@";
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {

            int x, y, width, height;
            float fontSize;
            string name, parentName;
            string text;
            Color backColor, foreColor;
            bool enabled, visible, checkedVal;

            CBuildDesigner.RadioBtnGetProperties(s, out parentName, out name, out x, out y, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out checkedVal, out fontSize);

            CDesignRadioBtn radioButton = new CDesignRadioBtn(_frmDesign, name);

            radioButton.Left = x;
            radioButton.Top = y;

            radioButton.Text = text;

            radioButton.BackColor = backColor;
            radioButton.ForeColor = foreColor;

            radioButton.myEnabled = enabled;
            radioButton.myVisible = visible;

            radioButton.checkedVal = checkedVal;

            // Only the size is stored, so the font is rebuilt from the form's font name and style.
            // A different family or style on the original control is not carried over.
            radioButton.font = new Font(_frmDesign.font.Name, fontSize, _frmDesign.font.Style);

            IDesignControl panel = null;

            // The lookup compares lower-cased names with parentName, which ToString wrote
            // lower-cased. The parent's record must be loaded earlier, because a null panel cannot
            // take the Add below.
            foreach (IDesignControl control in _frmDesign.alControls)
                if (control.name.ToLower(CRunner.cul) == parentName)
                {
                    panel = control;
                    break;
                }

            ((Control)panel).Controls.Add(radioButton);
            _frmDesign.alControls.Add(radioButton);

            radioButton.Width = width;
            radioButton.Height = height;

            radioButton.ChangeProperties();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public void ChangeProperties()
        {
            brush.Color = this.BackColor;
            textBrush.Color = this.ForeColor;

            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // The fill covers the whole area, which is why OnPaintBackground is left empty.
            g.FillRectangle(brush, 0, 0, Width, Height);

            if (pen.Color == Color.Red)
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }

            SizeF size = g.MeasureString(Text, font);

            // The 10 by 10 circle is centred vertically. With Height 25, Height / 2 is 12, so the
            // circle spans y 7 to 17, and the 6 by 6 dot at (4, 9) shares its centre at (7, 12).
            g.FillEllipse(innerCircleBrush, 2, Height / 2 - 5, 10, 10);
            g.DrawEllipse(circlePen, 2, Height / 2 - 5, 10, 10);

            if (checkedVal == true)
            {
                g.FillEllipse(circleBrush, 4, Height / 2 - 3, 6, 6);
            }

            // The text starts at x 17, just past the circle, and is centred vertically. With
            // Height 25 and a measured height of 15.2, the cast gives 9 and integer division gives
            // a top of 4.
            g.DrawString(base.Text, font, textBrush, 17, (int)(Height - size.Height) / 2);

            // The form's red-state drawing comes last, so it lands on top of the circle and the
            // text.
            if (pen.Color == Color.Red)
            {
                frmDesign.PaintRedPen(e, this);
            }
        }

        /// <summary>
        /// Keys are passed to the form without calling the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            frmDesign.MyKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            frmDesign.MyKeyPress(e);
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
        /// The copy is offset 10 pixels, so (30, 40) becomes (40, 50). It keeps text, font, colours
        /// and flags but starts unchecked. It goes into alControls right after its parent, or at
        /// index 0 when the parent is not listed.
        /// </summary>
        public void CopyControl()
        {
            CDesignRadioBtn radio = new CDesignRadioBtn(this.frmDesign);

            radio.Left = Left + 10;
            radio.Top = Top + 10;

            radio.Text = Text;
            radio.name = this.frmDesign.NextAvailableName("RadioBtn");

            radio.font = font;

            radio.BackColor = BackColor;
            radio.ForeColor = ForeColor;

            radio.myEnabled = myEnabled;
            radio.myVisible = myVisible;
            radio.checkedVal = false;

            radio.Parent = this.Parent;
            radio.Width = this.Width;
            radio.Height = this.Height;

            int index = frmDesign.alControls.IndexOf(radio.Parent);

            frmDesign.alControls.Insert(index + 1, radio);
            radio.BringToFront();

            radio.ChangeProperties();


        }

        /// <summary>
        /// Saving reads the checkbox into checkedVal before loading writes checkedVal back to it.
        /// So close false with save true stores a value and reloads the same one, while close true
        /// disables the box after any save.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.chkChecked.Enabled = !close;

            if (save) checkedVal = frmDesign.chkChecked.Checked;
            if (!close) frmDesign.chkChecked.Checked = checkedVal;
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
