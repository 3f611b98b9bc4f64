/*
 * Creates image buttons (CEnhancedImageButton) and lets scripts drive them. addImageButton builds
 * one from a script call and ShortAdd from designer text; both register the button in
 * CRunner.htControls and place it on its parent form. Click, MouseDown and MouseUp are wired only
 * for subs named after the button. Property reads and writes image, mode, transparent and text,
 * calling Refresh after each write so the button redraws, and passes other shared property names
 * to CRunner.SharedProperties. The three event handlers look up their sub by name when the event
 * fires and start it with the button's name.
 */
using System;
using Dbasic.Other;
using Dbasic.Controls;
using System.Windows.Forms;
using System.Drawing;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    public class CImageButton : CControls
    {
        public CImageButton(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Each branch returns the place after the words it consumed; a name that is neither
        /// handled nor shared returns it unchanged with no value.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedImageButton btn = (CEnhancedImageButton)((WrapControl)CRunner.htControls[name]).control;

            place.WordI++;
            string propOrFunc = CRunner.nextWord(true, ref place).Value;

            if (assign)
                place.WordI++;

            switch (propOrFunc)
            {
                case "image":
                    if (assign)
                    {
                        RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;

                        // An empty string removes the bitmap; any other string is turned into a
                        // bitmap by CRunner.BitmapFromString.
                        if (r.vString.Length == 0)
                        { //set image to null
                            btn.MyBitmap = null;
                        }
                        else                        
                           btn.MyBitmap = CRunner.BitmapFromString(r.vString);

                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    else
                    {
                        // Reading hands the image over through CRunner.returnObject and returns
                        // "~" + name + ".", e.g. "~ok." for a button named ok.
                        CRunner.returnObject = btn.ReturnImage;
                        return new MethodReturn(place, "~" + btn.name + ".", 0);

                    }
                case "mode":
                    if (assign)
                    {
                        RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        // The mode is stored as given and not checked here; Refresh lets the
                        // button redraw with it.
                        btn.imageMode = r.vString;
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    else
                    {                       
                        return new MethodReturn(place, btn.imageMode, 0);
                    }
                case "transparent":
                    if (assign)
                    {
                        RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        // bool.Parse accepts only true or false text, so a value such as "1" or
                        // "yes" throws a FormatException.
                        btn.Transparent = bool.Parse(r.vString.ToLower(CRunner.cul));
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    else
                    {
                        // Returned lowercased, as "true" or "false".
                        return new MethodReturn(place, btn.Transparent.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
                    }
                case "text":
                    if (assign)
                    {
                        RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        btn.Text = r.vString;
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    else
                    {
                        return new MethodReturn(place, btn.Text, 0);
                    }

            }
            if (CRunner.htSharedProperties.Contains(propOrFunc))
            {
                return CRunner.SharedProperties(btn, propOrFunc, ref place, assign, ref locals);
            }

            return new MethodReturn(place);
        }

        private void AddEvents(CEnhancedImageButton btn)
        {
            // Each handler is attached only if its sub exists: a button named ok needs "ok_click",
            // "ok_buttondown" or "ok_buttonup".
            if (CRunner.htSubs.ContainsKey(btn.name + "_click"))
                btn.Click += new EventHandler(this.Click);
            if (CRunner.htSubs.ContainsKey(btn.name + "_buttondown"))
                btn.MouseDown += new MouseEventHandler(_MouseDown);
            if (CRunner.htSubs.ContainsKey(btn.name + "_buttonup"))
                btn.MouseUp += new MouseEventHandler(_MouseUp);
        }
        /// <summary>
        /// will add and event for an control after an new control is created
        /// </summary>
        /// <param name="sender">control</param>
        /// <param name="eventName">event</param>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedImageButton btn = (CEnhancedImageButton)sender;

            // Handled event names are click, buttondown (MouseDown) and buttonup (MouseUp); others
            // are ignored.
            switch(eventName)
            {
                case "click":
                    btn.Click += new System.EventHandler(this.Click);
                    return;

                case "buttondown":
                    btn.MouseDown += new MouseEventHandler(_MouseDown);
                    return;

                case "buttonup":
                    btn.MouseUp += new MouseEventHandler(_MouseUp);
                    return;
            }
        }

        private void _MouseDown(object sender, MouseEventArgs e)
        {
            CEnhancedImageButton imgButton = (CEnhancedImageButton)sender;
            Sub sub;

            // Only the button's name goes to createVarsForEvent; the mouse position and button in
            // e are not passed on.
            sub = CRunner.htSubs[imgButton.name + "_buttondown"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(new string[] { imgButton.name }), sub);
        }

        private void _MouseUp(object sender, MouseEventArgs e)
        {
            CEnhancedImageButton imgButton = (CEnhancedImageButton)sender;
            Sub sub;

            sub = CRunner.htSubs[imgButton.name + "_buttonup"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(new string[] { imgButton.name }), sub);
        }

        private void Click(Object sender, EventArgs e)
        {
            CEnhancedImageButton imgButton = (CEnhancedImageButton)sender;
            Sub subClicked;

            subClicked = CRunner.htSubs[imgButton.name + "_click"];
            CRunner.StartSub(subClicked.place, subClicked.createVarsForEvent(new string[] { imgButton.name }), subClicked);
        }

        public override void ShortAdd(string s)
        {
            CEnhancedImageButton btn = new CEnhancedImageButton();
            int left;
            int top;
            int width;
            int height;
            string formName;
            string btnName;
            string text;
            Color back;
            Color textColor;
            bool enabled;
            bool visible;
            string picFile = "";
            string mode;
            bool transparent;
            float fontSize;

            CBuildDesigner.ImageButtonGetProperties(s, out formName, out btnName, out left, out top, out width, out height,
                                                    out text, out back, out textColor, out mode, out picFile, out transparent,
                                                    out enabled, out visible, out fontSize);

            btn.name = btnName.ToLower(CRunner.cul);
            btn.Left = left;
            btn.Top = top;
            btn.Width = width;
            btn.Height = height;
            btn.Text = text;
            btn.BackColor = back;
            btn.ForeColor = textColor;
            btn.Enabled = enabled;
            btn.Visible = visible;
            btn.imageMode = mode;
            btn.Transparent = transparent;
            // Without a picture file MyBitmap is left unset.
            if (picFile.Length > 0)
                btn.MyBitmap = CRunner.BitmapFromString(picFile);
            // Rebuilds the font to apply the designer size while keeping the current face and
            // style.
            btn.Font = new Font(btn.Font.Name, fontSize, btn.Font.Style);

            // The button is registered before its parent form is looked up, unlike in
            // addImageButton.
            CRunner.htControls.Add(btn.name, new WrapControl(btn, this));
            Control parentForm = (Control)((WrapControl)CRunner.htControls[formName]).control;
            parentForm.Controls.Add(btn);
            AddEvents(btn);
        }

        public MethodReturn addImageButton(Place place, ref Locals locals)
        {
            CEnhancedImageButton btn;
            RunReturn r;
            string parentFormName;            
            string btnName;
            string text;
            int left;
            int top;
            int width;
            int height;
            // Defaults for buttons made from script are a fixed back color and black text.
            Color back = Color.FromArgb(0xd4, 0xd0, 0xc8);
            Color fore = Color.Black;

            place.WordI++;

            Word parentFormNameWord = CRunner.nextWord(false, ref place);
            // As in the other add methods, a word flagged CConstants.Immediate that names a
            // registered control is taken directly as the form name; any other first argument is
            // evaluated as a string expression.
            if ((parentFormNameWord.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(parentFormNameWord.Value.ToLower(CRunner.cul)))
            {
                parentFormName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                r = CRunner.RunCode(place, true, true, ref locals);
                place = r.place;
                parentFormName = r.vString.ToLower(CRunner.cul);
            }

            // The arguments follow in order: name, left, top, width and height (numeric, truncated
            // to int), then text. A separating word is stepped over before each one.
            place.WordI++;
            r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            btnName = r.vString.ToLower(CRunner.cul);

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            left = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            top = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            width = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            height = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            text = r.vString;

            // Steps over the word that ends the argument list.
            place.WordI++;

            btn = new CEnhancedImageButton();
            btn.name = btnName;
            btn.Left = left;
            btn.Top = top;
            btn.Height = height;
            btn.Width = width;
            btn.Text = text;
            btn.BackColor = back;
            btn.ForeColor = fore;
            btn.Visible = true;
            // Buttons made from script start in "cnormalimage" mode with no bitmap.
            btn.imageMode = "cnormalimage";

            // The parent form is looked up before the button is registered.
            Control parentForm = (Control)((WrapControl)CRunner.htControls[parentFormName]).control;
            CRunner.htControls.Add(btnName, new WrapControl(btn, this));
            parentForm.Controls.Add(btn);
            AddEvents(btn);
            return new MethodReturn(place);
        }
    }
}
