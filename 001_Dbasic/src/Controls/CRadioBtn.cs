/*
 * Creates radio buttons from script calls or designer lines, registers each under its lowercased
 * name and adds it to its parent control. Property reads and writes the checked state, which is
 * also the default when no member follows the name, and passes other names to the runner's shared
 * properties. Clicks go to a sub named after the button plus "_click", but only while the
 * enclosing enhanced form is active.
 */
using System;
using Dbasic.Other;
using Dbasic.EnhancedControls;

using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.Controls {
    public class CRadioBtn : CControls {

        public CRadioBtn(CRunner CRunner)
            : base(CRunner) {
        }
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) {
            CEnhancedRadioBtn rdo = (CEnhancedRadioBtn)((WrapControl)CRunner.htControls[name]).control;

            string sProp;
            // With no dot after the name, the checked state is meant, so the bare name reads or
            // assigns it; only an explicit ".member" selects another property.
            if (this.CRunner.CheckNextWord(place)) {
                if (CRunner.nextWord(false, ref place).Value != ".") {
                    sProp = "checked";
                }
                else {
                    place.WordI = place.WordI + 1; // .
                    sProp = CRunner.nextWord(true, ref place).Value;
                }
            }
            else {
                sProp = "checked";
            }

            if (assign) {
                place.WordI = place.WordI + 1;
            }

            switch (sProp) {
                case "checked":
                    if (assign) {
                        RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        // Only the exact texts "true", "false", "1" and "0" are accepted; "True"
                        // or "yes" raises a syntax error.
                        if (rr.vString == "false" || rr.vString == "0") {
                            rdo.Checked = false;
                            return new MethodReturn(place);
                        }
                        else if (rr.vString == "true" || rr.vString == "1") {
                            rdo.Checked = true;
                            return new MethodReturn(place);
                        }
                        else {
                            CRunner.ThrowError("Syntax error", place.LineI);
                        }
                    }
                    else {
                        // Reading returns lowercase "true" or "false", which matches what the
                        // assign branch accepts.
                        return new MethodReturn(place, rdo.Checked.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
                    }
                    break;
            }
            // Names other than "checked" go to the shared properties, and unknown ones return the
            // position without a value.
            if (CRunner.htSharedProperties.Contains(sProp)) {
                return CRunner.SharedProperties(rdo, sProp, ref place, assign, ref locals);
            }
            return new MethodReturn(place);

        }

        /// <summary>
        /// Reads parent, name, left, top, width, height and text in that order, with one separator
        /// word between each. The parent may be a literal naming a registered control or an
        /// expression yielding a name. The fore color is black and the back color a fixed ARGB
        /// value.
        /// </summary>
        public MethodReturn addRadioBtn(Place place, ref Locals locals) {
            
            place.WordI = place.WordI + 1; // addRadioBtn

            Word parentWord = CRunner.nextWord(false, ref place);
            string sParent;
            if ((parentWord.KeyWord & Dbasic.Other.CConstants.Immediate) == CConstants.Immediate && this.CRunner.htControls.Contains(parentWord.Value.ToLower(CRunner.cul))) {
                sParent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else {
                RunReturn rrParent = CRunner.RunCode(place, true, true, ref locals);
                place = rrParent.place;
                sParent = rrParent.vString.ToLower(CRunner.cul);
            }

            place.WordI = place.WordI + 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            string sName = rr.vString.ToLower(CRunner.cul);
            place.WordI = place.WordI + 1;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int left = (int)rr.vDouble;
            place.WordI = place.WordI + 1;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int top = (int)rr.vDouble;
            place.WordI = place.WordI + 1;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int width = (int)rr.vDouble;
            place.WordI = place.WordI + 1;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int height = (int)rr.vDouble;
            place.WordI = place.WordI + 1;

            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            string text = rr.vString;
            Color forecolor = Color.Black;

            // Colors are System.Color
            Color backcolor = Color.FromArgb(-2830136);

            place.WordI = place.WordI + 1;

            CEnhancedRadioBtn rdo = new CEnhancedRadioBtn();

            rdo.name = sName;
            rdo.Left = left;
            rdo.Top = top;
            rdo.Height = height;
            rdo.Width = width;
            rdo.Text = text;
            rdo.BackColor = backcolor;
            rdo.ForeColor = forecolor;
            rdo.Visible = true;

            // The parent is looked up before the button is registered, so a missing parent name
            // leaves the button's name free; any Control can be the parent.
            Control frm = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            CRunner.htControls.Add(sName, new WrapControl(rdo, this));
            frm.Controls.Add(rdo);

            // Add events if they exist.
            AddEvents(rdo);

            return new MethodReturn(place);

        }

        /// <summary>
        /// The click handler is attached only when a matching sub exists, so the lookup in Click
        /// finds it.
        /// </summary>
        private void AddEvents(CEnhancedRadioBtn rdo) {
            if (CRunner.htSubs.ContainsKey(rdo.name + "_click")) {
                rdo.Click += new EventHandler(Click);
            }
        }
        /// <summary>
        /// Only "click" is supported, and each call adds another handler, so repeated calls run the
        /// sub more than once per click.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName) {
            CEnhancedRadioBtn rdo = (CEnhancedRadioBtn)sender;

            switch (eventName) {
                case "click":
                    rdo.Click += new EventHandler(this.Click);
                    break;
            }
        }

        /// <summary>
        /// Finds the form holding the button: its direct parent, or else the first ancestor whose
        /// parent is a Form. It returns without running the sub when that form is a CEnhancedForm
        /// whose activeState is false.
        /// </summary>
        private void Click(object sender, EventArgs e) {

            CEnhancedRadioBtn rdo = (CEnhancedRadioBtn)sender;
            // Check for parent form open
            if (rdo.Parent is Form) {
                if (rdo.Parent is CEnhancedForm) {
                    if (((CEnhancedForm)rdo.Parent).activeState == false) {
                        return;
                    }
                }
            }
            else {
                Control parent = rdo;
                while (!(parent.Parent is Form)) {
                    parent = parent.Parent;
                }
                if (parent.Parent is CEnhancedForm) {
                    if (((CEnhancedForm)parent.Parent).activeState == false) {
                        return;
                    }
                }
            }


            Sub sub = CRunner.htSubs[rdo.name + "_click"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(rdo.name), sub);
        }

        public override void ShortAdd(string s){

            CEnhancedRadioBtn rdo = new CEnhancedRadioBtn();

            float fontsize;
            int left;
            int top;
            int width;
            int height;
            string name;
            string parent;
            Color backcolor;
            Color forecolor;
            bool enabled;
            bool visible;
            bool _checked;
            string text;

            // Designer lines also set enabled, visible, checked and font size; the font keeps its
            // family and style and changes only its size.
            CBuildDesigner.RadioBtnGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out backcolor, out forecolor, out enabled, out visible, out _checked, out fontsize);
            rdo.name = name.ToLower(CRunner.cul);
            rdo.Left = left;
            rdo.Top = top;
            rdo.Width = width;
            rdo.Height = height;
            rdo.Text = text;
            rdo.BackColor = backcolor;
            rdo.ForeColor = forecolor;
            rdo.Enabled = enabled;
            rdo.Visible = visible;
            rdo.Checked = _checked;
            rdo.Font = new System.Drawing.Font(rdo.Font.Name, fontsize, rdo.Font.Style);

            // Unlike addRadioBtn, the button is registered before its parent is looked up.
            CRunner.htControls.Add(rdo.name, new WrapControl(rdo, this));

            Control frm = (Control)((WrapControl)CRunner.htControls[parent]).control;
            frm.Controls.Add(rdo);

            // Add events if they exist.
            AddEvents(rdo);
        }
    }
}
