/*
 * Creates panels from script calls or designer lines, registers each under its lowercased name in
 * CRunner.htControls and adds it to its parent's controls. Mouse down, move and up events go to
 * subs named after the panel, such as "panel1_mousedown", with the pointer's X, Y and the panel
 * name as arguments. Handlers are attached at creation only when such a sub exists, or later
 * through AddRunTimeEvent. Property access supports only the runner's shared properties.
 */
using System;
using Dbasic.EnhancedControls;
using Dbasic.Other;

using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.Controls {
	public class CPanel : CControls{

        public CPanel(CRunner CRunner)
            : base(CRunner) {
		}
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals){
			CEnhancedPanel pnl = (CEnhancedPanel)((WrapControl)CRunner.htControls[name]).control;

			place.WordI = place.WordI + 1;
			string sProperty = CRunner.nextWord(true, ref place).Value;

			if (assign){
				place.WordI = place.WordI + 1;
			}

			// Only shared properties are handled; any other name returns the position without a
			// value.
			if (CRunner.htSharedProperties.Contains(sProperty)){
				return CRunner.SharedProperties(pnl, sProperty, ref place, assign, ref locals);
			}
			return new MethodReturn(place);

        }

        /// <summary>
        /// Reads parent, name, left, top, width and height in that order, skipping one separator
        /// word after each.
        /// </summary>
        public MethodReturn addPanel(Place place, ref Locals locals) {
            place.WordI = place.WordI + 1; // addPanel

            Word parentWord = CRunner.nextWord(false, ref place);
            string sParent;
            // A literal that already names a registered control is taken directly as the parent;
            // anything else is evaluated as an expression that must yield the parent's name.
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

            // New panels start white and visible, while ShortAdd takes color, enabled and visible
            // from the designer line.
            CEnhancedPanel pnl = new CEnhancedPanel();

            pnl.name = sName;
            pnl.Left = left;
            pnl.Top = top;
            pnl.Height = height;
            pnl.Width = width;
            pnl.BackColor = Color.White;
            pnl.Visible = true;

            // The parent is looked up before the panel is registered, so a missing parent name
            // leaves the panel's name free.
            Control frm = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            CRunner.htControls.Add(sName, new WrapControl(pnl, this));
            frm.Controls.Add(pnl);

            // Add events if they exist.
            AddEvents(pnl);
            return new MethodReturn(place);
        }

        /// <summary>
        /// Each handler looks up its sub on every event and relies on it existing, which AddEvents
        /// checks before attaching.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e) {
            CEnhancedPanel pnl = (CEnhancedPanel)sender;
            Sub sub = CRunner.htSubs[pnl.name + "_mousedown"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), pnl.name), sub);

        }
        private void MouseMove(object sender, MouseEventArgs e) {
            CEnhancedPanel pnl = (CEnhancedPanel)sender;
            Sub sub = CRunner.htSubs[pnl.name + "_mousemove"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), pnl.name), sub);

        }
        private void MouseUp(object sender, MouseEventArgs e) {
            CEnhancedPanel pnl = (CEnhancedPanel)sender;
            Sub sub = CRunner.htSubs[pnl.name + "_mouseup"];
            CRunner.StartSub(sub.place, sub.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), pnl.name), sub);
        }

        /// <summary>
        /// Attaches a handler only for mouse events that have a sub named the panel name plus
        /// "_mousedown", "_mousemove" or "_mouseup".
        /// </summary>
        private void AddEvents(CEnhancedPanel pnl) {
            if (CRunner.htSubs.ContainsKey(pnl.name + "_mousedown")) {
                pnl.MouseDown += new MouseEventHandler(this.MouseDown);
            }
            if (CRunner.htSubs.ContainsKey(pnl.name + "_mousemove")) {
                pnl.MouseMove += new MouseEventHandler(this.MouseMove);
            }
            if (CRunner.htSubs.ContainsKey(pnl.name + "_mouseup")) {
                pnl.MouseUp += new MouseEventHandler(this.MouseUp);
            }
        }

        /// <summary>
        /// Adds the handler for the named event without checking for one already attached, so
        /// naming the same event twice runs its sub twice per event; unknown names are ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName){
            CEnhancedPanel pnl = (CEnhancedPanel)sender;

            switch (eventName){
                case "mousedown":
                    pnl.MouseDown += new MouseEventHandler(this.MouseDown);
                    break;
                case "mousemove":
                    pnl.MouseMove += new MouseEventHandler(this.MouseMove);
                    break;
                case "mouseup":
                    pnl.MouseUp += new MouseEventHandler(this.MouseUp);
                    break;
            }
        }

        public override void ShortAdd(string s){

            CEnhancedPanel pnl = new CEnhancedPanel();

            int left;
            int top;
            int width;
            int height;
            string name;
            string parent;
            Color backcolor;
            bool enabled;
            bool visible;

            CBuildDesigner.PanelGetProperties(s, out parent, out name, out left, out top, out width, out height, out backcolor, out enabled, out visible);
            pnl.name = name.ToLower(CRunner.cul);
            pnl.Left = left;
            pnl.Top = top;
            pnl.Width = width;
            pnl.Height = height;
            pnl.BackColor = backcolor;
            pnl.Enabled = enabled;
            pnl.Visible = visible;

            CRunner.htControls.Add(pnl.name, new WrapControl(pnl, this));

            // Here the parent is cast to Form, so a designer panel must sit directly on a form,
            // while addPanel accepts any control; this panel is registered before its parent is
            // looked up.
            Form frm = (Form)((WrapControl)CRunner.htControls[parent]).control;
            frm.Controls.Add(pnl);

            // Add events if they exist.
            AddEvents(pnl);

        }
	}
}
