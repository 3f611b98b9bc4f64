/*
 * Gives script code a numeric up-down control. Controls come from designer records through
 * ShortAdd or from script statements through addNumUpDown. Both paths register the control in
 * CRunner.htControls under its lower-cased name, attach it to its parent, and wire valuechanged
 * when a "<name>_valuechanged" sub exists. Property reads and writes value, minimum, maximum and
 * increment, converting the script's double results to Decimal and returning values as text
 * formatted with CRunner.cul.
 */
using System;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;
using System.Drawing;
namespace Dbasic.Controls
{
    public class CNumUpDown : CControls
    {
        public CNumUpDown(CRunner CRunner) : base(CRunner) { }

        /// <summary>
        /// Handles the cursor the same way as the other controls: step one word, read the member
        /// name, and skip one more word on assignment. Shared properties are handed to
        /// CRunner.SharedProperties first.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            if (assign) place.WordI++;
            if (CRunner.htSharedProperties.Contains(property)) return CRunner.SharedProperties(num, property, ref place, assign, ref locals);
            switch (property)
            {
                case "value":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            // Each setter casts the double to Decimal. NumericUpDown throws
                            // ArgumentOutOfRangeException when Value is set outside
                            // Minimum..Maximum, so a script must widen the range before assigning
                            // a value beyond it.
                            num.Value = (Decimal)rr.vDouble;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, num.Value.ToString(CRunner.cul), 0);
                    }
                case "minimum":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            num.Minimum = (Decimal)rr.vDouble;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, num.Minimum.ToString(CRunner.cul), 0);
                    }
                case "maximum":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            num.Maximum = (Decimal)rr.vDouble;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, num.Maximum.ToString(CRunner.cul), 0);
                    }
                case "increment":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            num.Increment = (Decimal)rr.vDouble;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, num.Increment.ToString(CRunner.cul), 0);
                    }
            }
            return new MethodReturn(place);
        }
        /// <summary>
        /// Only valuechanged is supported, and its handler is attached only when the matching sub
        /// exists at creation time.
        /// </summary>
        void AddEvents(CEnhancedNumUpDown num)
        {
            if (CRunner.htSubs.ContainsKey(num.name + "_valuechanged"))
            {
                num.ValueChanged += ValueChanged;
            }

        }
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;
            switch (eventName)
            {
                case "valuechanged":
                    {
                        num.ValueChanged += new EventHandler(ValueChanged);
                        break;
                    }
            }
        }

        /// <summary>
        /// The sub receives only the control name. The new value is not passed, so the sub reads it
        /// through the value member.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;
            Sub sb = CRunner.htSubs[num.name + "_valuechanged"];
            CRunner.StartSub(sb.place, sb.createVarsForEvent(new[] { num.name }), sb);
        }

        /// <summary>
        /// Builds the control from a designer record that gives parent, name, left, top, width,
        /// value, maximum, back colour, enabled and visible. Height and minimum are not taken from
        /// the record.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedNumUpDown num = new CEnhancedNumUpDown();
            string parent;
            string name;
            int left, top, width, maximum, value;
            Color backColor;
            bool enabled, visible;
            CBuildDesigner.NumUpDownGetProperties(s, out parent, out name, out left, out top, out width, out value, out maximum, out backColor, out enabled, out visible);
            num.name = name.ToLower(CRunner.cul);
            num.Left = left;
            num.Top = top;
            num.Width = width;
            // Height is computed rather than read: 21.5 times CRunner.scaleY divided by
            // CRunner.fixY, truncated. With both at 1.0 it is 21; with scaleY 1.5 and fixY 1.0 it
            // is 32 (from 32.25).
            num.Height = (int)(21.5 * CRunner.scaleY / CRunner.fixY);
            // Maximum is set before Value, so a record value above the default maximum of 100 is
            // already in range when it is assigned. The minimum stays at the control's default of
            // 0.
            num.Maximum = maximum;
            num.Value = value;
            num.BackColor = backColor;
            num.Enabled = enabled;
            num.Visible = visible;
            CRunner.htControls.Add(num.name, new WrapControl(num, this));
            Control parentControl = (Control)((WrapControl)CRunner.htControls[parent]).control;
            parentControl.Controls.Add(num);
            AddEvents(num);
        }

        /// <summary>
        /// The script form reads parent, name, left, top and width, evaluated in turn with one word
        /// skipped between them. The word after width is skipped too before the control is built.
        /// </summary>
        public MethodReturn addNumUpDown(Place place, ref Locals locals)
        {
            place.WordI++;
            CEnhancedNumUpDown num;
            RunReturn rr;
                string parent;
                Word parentWord = CRunner.nextWord(false, ref place);
                // Uses the same parent rule as the list box: a registered control name written as
                // an Immediate word is used directly, otherwise a string expression is evaluated.
                // Either way the result is lower-cased.
                if ((parentWord.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(parentWord.Value.ToLower(CRunner.cul)))
                {
                    parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
                }
                else
                {
                    RunReturn rrParent = CRunner.RunCode(place, true, true, ref locals);
                    place = rrParent.place;
                    parent = rrParent.vString.ToLower(CRunner.cul);
                }
                place.WordI++;
                RunReturn rrName = CRunner.RunCode(place, true, true, ref locals);
                place = rrName.place;
                string name = rrName.vString.ToLower(CRunner.cul);
                place.WordI++;
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                int left = (int)rr.vDouble;
                place.WordI++;
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                int top = (int)rr.vDouble;
                place.WordI++;
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                int width = (int)rr.vDouble;
                place.WordI++;
                num = new CEnhancedNumUpDown();
                num.name = name;
                num.Left = left;
                num.Top = top;
                num.Width = width;
                num.Visible = true;
                // Value 0 is assigned while the defaults 0..100 still hold. The range set next is
                // the same 0 to 100, so a new control starts at 0 with that range.
                num.Value = 0;
                num.Maximum = 100;
                num.Minimum = 0;
                num.Height = (int)(21.5 * CRunner.scaleY / CRunner.fixY);
                // The parent is looked up before the name is registered, so a bad parent leaves the
                // name free.
                Control parentControl =
                    (Control)((WrapControl)CRunner.htControls[parent]).control;
                CRunner.htControls.Add(name, new WrapControl(num, this));
                parentControl.Controls.Add(num);
                // Events are wired last and only for subs present now; AddRunTimeEvent can add the
                // handler later.
                AddEvents(num);

            return new MethodReturn(place);
        }

    }

}
