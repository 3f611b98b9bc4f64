/*
 * Gives script code a list-box control. It creates list boxes from script statements (addListBox)
 * or from designer records (ShortAdd), registers each one in CRunner.htControls under its
 * lower-cased name, and answers the script's property reads, writes and method calls on them.
 * Property and addListBox move a Place cursor word by word through the script and return it in a
 * MethodReturn, so the caller resumes after what was consumed. Event handlers are attached only
 * when a matching sub such as "name_selectionchanged" exists in htSubs, or later through
 * AddRunTimeEvent. The selectionEvent flag on each control lets the script's own edits skip its
 * selectionchanged sub.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dbasic.EnhancedControls;
using Dbasic.Other;
namespace Dbasic.Controls
{
    /// <summary>
    /// The handlers find the firing list box from the sender, so one instance can serve every list
    /// box it registers.
    /// </summary>
    public class CListBox : CControls
    {
        public CListBox(CRunner CRunner):base (CRunner){

        }
        /// <summary>
        /// Dispatches one member access on the list box registered under name. The cursor steps one
        /// word, the member name is read, and on assignment one more word is skipped before the
        /// value expression. Names in htSharedProperties go to CRunner.SharedProperties and never
        /// reach the switch. An unknown member returns the cursor with no value.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedListBox listBox = (CEnhancedListBox)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            if (assign) place.WordI++;
            if (CRunner.htSharedProperties.Contains(property)) return CRunner.SharedProperties(listBox, property, ref place, assign, ref locals);
            RunReturn rr;
            switch (property)
            {
                case "add":
                    {
                        // The argument list must start with "(", and evaluation of the argument
                        // starts at that word.
                        if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        {
                            CRunner.ThrowError("Missing \"(\".", place.LineI);
                        }
                        // The true flag goes with reading the result from vString, as the text to
                        // add. The WordI++ that follows steps one more word before the cursor is
                        // returned.
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        place.WordI++;
                        listBox.Items.Add(rr.vString);
                        return new MethodReturn(place);
                    }
                case "insert":
                    {
                        if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        {
                            CRunner.ThrowError("Missing \"(\".", place.LineI);
                        }
                        // Two arguments are read. The index is evaluated first with the false flag
                        // and read from vDouble. The cursor then steps one word, and the text is
                        // evaluated as a string.
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        place.WordI++;
                        // The cast truncates toward zero, so 2.9 gives 2 and -0.5 gives 0.
                        int index = (int)rr.vDouble;
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        place.WordI++;
                        listBox.Items.Insert(index, rr.vString);
                        return new MethodReturn(place);
                    }
                case "count":
                    {
                        // Count is returned as text formatted with CRunner.cul, like every value
                        // this method hands back.
                        return new MethodReturn(place, listBox.Items.Count.ToString(CRunner.cul),0);
                    }
                case "removeat":
                    {
                        if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        {
                            CRunner.ThrowError("Missing \"(\".", place.LineI);
                        }
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        place.WordI++;
                        // While selectionEvent is false, SelectedIndexChanged returns at once. So
                        // removing the selected row does not run the script's selectionchanged
                        // sub. The flag is set back straight after.
                        listBox.selectionEvent = false;
                        listBox.Items.RemoveAt((int)rr.vDouble);
                        listBox.selectionEvent = true;
                        return new MethodReturn(place);
                    }
                case "remove":
                    {
                        if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        {
                            CRunner.ThrowError("Missing \"(\".", place.LineI);
                        }
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        place = rr.place;
                        place.WordI++;
                        listBox.selectionEvent = false;
                        listBox.Items.Remove(rr.vString);
                        listBox.selectionEvent = true;
                        return new MethodReturn(place);
                    }
                case "selectedindex":
                    {
                        // Setting SelectedIndex leaves selectionEvent on, so a selection made from
                        // script code can run the script's selectionchanged sub.
                        if (assign)
                        {
                            rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            // With ListBox, -1 clears the selection and an index outside the list
                            // throws ArgumentOutOfRangeException.
                            listBox.SelectedIndex = (int)rr.vDouble;
                            return new MethodReturn(place);
                        }
                        return new MethodReturn(place, listBox.SelectedIndex.ToString(CRunner.cul), 0);
                    }
                case "clear":
                    {
                        // "clear" reads no argument list, so the cursor is returned where the
                        // member name left it.
                        listBox.Items.Clear();
                        return new MethodReturn(place);
                    }
                case "item":
                    {
                        // As a target, item evaluates the index, skips two words, then evaluates
                        // the new text. As a read, it skips one word, evaluates the index, and
                        // skips one more word after it.
                        if (assign)
                        {
                            rr = CRunner.RunCode(place, false, true, ref locals);
                            place = rr.place;
                            int index = (int)rr.vDouble;
                            place.WordI++;
                            place.WordI++;
                            rr = CRunner.RunCode(place, true, true, ref locals);
                            place = rr.place;
                            listBox.selectionEvent = false;
                            // Replacing an entry is bracketed by selectionEvent in the same way as
                            // the removals.
                            listBox.Items[index] = rr.vString;
                            listBox.selectionEvent = true;
                            return new MethodReturn(place);
                        }
                        place.WordI++;
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        int readIndex = (int)rr.vDouble;
                        place.WordI++;
                        // The entry's ToString is returned. An index outside 0..Count-1 makes
                        // Items throw ArgumentOutOfRangeException.
                        return new MethodReturn(place, listBox.Items[readIndex].ToString(), 0);
                    }
            }
            return new MethodReturn(place);
        }
        /// <summary>
        /// Runs the script statement that creates a list box. The arguments parent, name, left,
        /// top, width and height are evaluated in that order, with one word skipped between each.
        /// The control is then registered, attached to its parent and given its event handlers.
        /// </summary>
        public MethodReturn addListBox(Place place, ref Locals locals)
        {
            Color foreColor = Color.Black;
            place.WordI++;
            Word nt = CRunner.nextWord(false, ref place);
            string parent;
            // A word flagged Immediate that already names a registered control is taken literally
            // as the parent; anything else is evaluated as a string expression. Either way the
            // result is lower-cased with CRunner.cul, so "Form1" and "form1" find the same entry.
            if((nt.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(nt.Value.ToLower(CRunner.cul)))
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
            // The name is lower-cased as well, so "List1" registers as "list1" and its event sub
            // key becomes "list1_selectionchanged".
            RunReturn rrName = CRunner.RunCode(place, true, true, ref locals);
            place = rrName.place;
            string name = rrName.vString.ToLower(CRunner.cul);
            place.WordI++;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // Positions and sizes are truncated from doubles, so 10.8 becomes 10.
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
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int height = (int)rr.vDouble;
            Color backColor = Color.White;
            place.WordI++;
            CEnhancedListBox listBox = new CEnhancedListBox();
            listBox.name = name;
            listBox.Left = left;
            listBox.Top = top;
            listBox.Height = height;
            listBox.Width = width;
            listBox.Text = "";
            // The back colour is white and the text black.
            listBox.BackColor = backColor;
            listBox.ForeColor = foreColor;
            listBox.Visible = true;
            // htControls.Add throws on a duplicate name. This happens after the parent lookup, so
            // a failed parent lookup leaves the name free.
            Control parentControl = (Control)((WrapControl)CRunner.htControls[parent]).control;
            CRunner.htControls.Add(name, new WrapControl(listBox, this));
            parentControl.Controls.Add(listBox);
            // AddEvents runs last and wires only the events whose subs exist at this moment.
            AddEvents(listBox);
            return new MethodReturn(place);
        }
      
        /// <summary>
        /// Handlers are wired only for subs found in htSubs under the lower-case control name plus
        /// a suffix. A list box with none of these subs gets no handlers here.
        /// </summary>
        private void AddEvents(CEnhancedListBox listBox)
        {
            if (CRunner.htSubs.ContainsKey(listBox.name + "_selectionchanged"))
            {
                listBox.SelectedIndexChanged += SelectedIndexChanged;
            }
            if (CRunner.htSubs.ContainsKey(listBox.name + "_gotfocus"))
            {
                listBox.GotFocus += GotFocus;
            }
            if (CRunner.htSubs.ContainsKey(listBox.name + "_lostfocus"))
            {
                listBox.LostFocus += LostFocus;
            }
        }

        /// <summary>
        /// Runs the script's "&lt;name&gt;_selectionchanged" sub with three arguments: the new
        /// index as text, the selected item's text and the control name. With nothing selected
        /// SelectedIndex is -1, so the sub gets "-1" and an empty string, and SelectedItem is never
        /// touched.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            CEnhancedListBox it = (CEnhancedListBox)sender;
            // Returns early while Property is removing or replacing an entry.
            if (!it.selectionEvent) return;
            Sub sb = CRunner.htSubs[it.name + "_selectionchanged"];
            CRunner.StartSub(sb.place, sb.createVarsForEvent(new[] { it.SelectedIndex.ToString(CRunner.cul),it.SelectedIndex >= 0 ? it.SelectedItem.ToString() : "", it.name }), sb);
        }
        /// <summary>
        /// The focus handlers pass only the control name to their subs.
        /// </summary>
        private void GotFocus(object sender, EventArgs e)
        {
            CEnhancedListBox it = (CEnhancedListBox)sender;
            Sub sb = CRunner.htSubs[it.name + "_gotfocus"];
            CRunner.StartSub(sb.place,sb.createVarsForEvent(new[] {it.name}),sb);
            
        }

        private void LostFocus(object sender, EventArgs e)
        {
            CEnhancedListBox it = (CEnhancedListBox)sender;
            Sub sb = CRunner.htSubs[it.name + "_lostfocus"];
            CRunner.StartSub(sb.place, sb.createVarsForEvent(new[] { it.name }), sb);
        }

        /// <summary>
        /// Attaches a handler on demand without checking htSubs. Unknown event names are ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedListBox ce = (CEnhancedListBox)sender;
            switch (eventName)
            {
                case "selectionchanged":
                    {
                        ce.SelectedIndexChanged+=new EventHandler(SelectedIndexChanged);
                        break;
                    }
                case "gotfocus":
                    {
                        ce.GotFocus+=new EventHandler(GotFocus);
                        break;
                    }
                case "lostfocus":
                    {
                        ce.LostFocus+=new EventHandler(LostFocus);
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a list box from one designer record. Unlike addListBox, the colours, enabled state,
        /// font size and initial items come from the record.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedListBox listBox = new CEnhancedListBox();
            string parent;
            string name;
            int left, top, width, height;
            Color backColor, foreColor;
            bool enabled, visible;
            string[] items;
            string text;
            float fontSize;
            CBuildDesigner.ListBoxGetProperties(s,out parent,out name,out left,out top,out width,out height,out text,out backColor,out foreColor,out enabled,out visible,out items, out fontSize);
            listBox.name = name.ToLower(CRunner.cul);
            listBox.Left = left;
            listBox.Top = top;
            listBox.Width = width;
            listBox.Height = height;
            listBox.Text = text;
            listBox.BackColor = backColor;
            listBox.ForeColor = foreColor;
            listBox.Enabled = enabled;
            listBox.Visible = visible;
            // Only the font size changes; the control keeps its current font family and style.
            listBox.Font = new Font(listBox.Font.Name, fontSize, listBox.Font.Style);
            // Items are added in record order before the control is registered or shown, and no
            // entry is selected.
            foreach (string item in items)
            {
                listBox.Items.Add(item);
            }
            // The record's name is lower-cased for the key, but the parent is looked up exactly as
            // given, so it must already match a registered key.
            CRunner.htControls.Add(listBox.name, new WrapControl(listBox, this));
            Control parentControl = (Control)((WrapControl)CRunner.htControls[parent]).control;
            parentControl.Controls.Add(listBox);
            AddEvents(listBox);
        }
    }

}
