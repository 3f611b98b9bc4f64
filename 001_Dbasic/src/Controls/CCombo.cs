/*
 * Interprets script statements that create, read, change and react to combo boxes. addCombo and
 * ShortAdd each build a combo and register it in CRunner.htControls under its lower-cased name,
 * wrapped in a WrapControl with this handler, then add it to a parent that must already be
 * registered. Property later finds the combo by that name and moves a shared Place cursor through
 * the property tokens, handing the updated cursor back to the caller. The event handlers run
 * script subs named after the control; they are hooked when the combo is created or later through
 * AddRunTimeEvent.
 */
using System;
using Dbasic.Other;
using Dbasic.EnhancedControls;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.DesignControls;

namespace Dbasic.Controls
{
	public class CCombo : CControls
    {

		public CCombo(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Reads or writes one property of the combo registered under name. On entry the cursor
		/// sits on the token before the property name. Every path returns the cursor placed after
		/// what it consumed, and only reads return a value.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedCombo cbo = (CEnhancedCombo)((WrapControl)CRunner.htControls[name]).control;
			// Step past the token that separates the control name from the property name.
			place.WordI += 1;
			string prop = CRunner.nextWord(true, ref place).Value;
			// For assignments, step over the token between the property name and the value
			// expression.
			if (assign)
				place.WordI += 1;

			// Shortcutz
			if (CRunner.htSharedProperties.Contains(prop))
				return CRunner.SharedProperties(cbo, prop, ref place, assign, ref locals);

			// Only names not found in htSharedProperties reach this switch. The call-style members
			// jump to the labels below, and an unknown name falls through and returns the cursor
			// with no value.
			RunReturn res;
			int index = 0;
			switch (prop)
			{
				case "add": goto Label_Add;
				case "insert": goto Label_Insert;
				// The count is formatted with CRunner.cul so numeric script code parses it the
				// same way; an empty list yields "0".
				case "count": return new MethodReturn(place, cbo.Items.Count.ToString(CRunner.cul), 0);
				case "removeat": goto Label_RemoveAt;
				case "remove": goto Label_Remove;
				// Reading returns -1 when nothing is selected. Assigning evaluates a numeric
				// expression and truncates it, so 1.9 selects index 1.
				case "selectedindex":
					if (!assign)
						return new MethodReturn(place, cbo.SelectedIndex.ToString(CRunner.cul), 0);
					res = CRunner.RunCode(place, false, true, ref locals);
					place = res.place;
					cbo.SelectedIndex = (int)res.vDouble;
					return new MethodReturn(place);
				case "clear":
					cbo.Items.Clear();
					return new MethodReturn(place);
				// Only assignment is handled here; reads go to Label_Index.
				case "item":
					if (!assign)
						goto Label_Index;
					res = CRunner.RunCode(place, false, true, ref locals);
					place = res.place;
					index = (int)res.vDouble;
					// Skip the two tokens between the index expression and the value expression
					// before the new item text is evaluated.
					place.WordI += 1;
					place.WordI += 1;
					res = CRunner.RunCode(place, true, true, ref locals);
					place = res.place;
					// Replaces the text at the evaluated index; an index outside 0..Count-1 makes
					// the Items collection throw.
					cbo.Items[index] = res.vString;
					return new MethodReturn(place);
			}
			return new MethodReturn(place);
		// Each call-style member needs the cursor on "(" and raises a script error otherwise. add
		// evaluates one string expression and appends it, and the extra step moves past the token
		// that closes the call.
		Label_Add:
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                CRunner.ThrowError("Missing \"(\".", place.LineI);
			res = CRunner.RunCode(place, true, true, ref locals);
			place = res.place;
			place.WordI += 1;
			cbo.Items.Add(res.vString);
			return new MethodReturn(place);
		Label_Insert:
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                CRunner.ThrowError("Missing \"(\".", place.LineI);
			// The first argument is evaluated as a number and truncated to an int, then the cursor
			// steps over the separator before the text argument; insert at 0 puts the text before
			// the current first item.
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			place.WordI += 1;
			index = (int)res.vDouble;
			res = CRunner.RunCode(place, true, true, ref locals);
			place = res.place;
			place.WordI += 1;
			cbo.Items.Insert(index, res.vString);
			return new MethodReturn(place);
		Label_RemoveAt:
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                CRunner.ThrowError("Missing \"(\".", place.LineI);
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			place.WordI += 1;
			// RemoveAt removes by position, while Remove below removes the first item equal to the
			// evaluated text and leaves the list as it is when nothing matches.
			cbo.Items.RemoveAt((int)res.vDouble);
			return new MethodReturn(place);
		Label_Remove:
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                CRunner.ThrowError("Missing \"(\".", place.LineI);
			res = CRunner.RunCode(place, true, true, ref locals);
			place = res.place;
			place.WordI += 1;
			cbo.Items.Remove(res.vString);
			return new MethodReturn(place);
		// Read form of item: skips the opening token, evaluates the index, skips the closing token
		// and returns the item's ToString text.
		Label_Index:
			place.WordI += 1;
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			index = (int)res.vDouble;
			place.WordI += 1;
			return new MethodReturn(place, cbo.Items[index].ToString(), 0);
		}

		/// <summary>
		/// Runs the script statement that creates a combo. It reads parent, name, left, top, width
		/// and height in that order, skipping one separator token before each.
		/// </summary>
		public MethodReturn addCombo(Place place, ref Locals locals)
		{
			CEnhancedCombo cbo;
			RunReturn res;
			string parentName, name;
			int left, top, width, height;
			Color textColor = Color.Black;

			// name
			place.WordI += 1;
			Word w = CRunner.nextWord(false, ref place);
			// A parent written as a bare word that already names a control is taken literally;
			// anything else is evaluated as a string expression, so a variable can supply the
			// parent.
			if (((w.KeyWord & CConstants.Immediate) == CConstants.Immediate) && CRunner.htControls.Contains(w.Value.ToLower(CRunner.cul)))
				parentName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			else
			{
				res = CRunner.RunCode(place, true, true, ref locals);
				place = res.place;
				parentName = res.vString.ToLower(CRunner.cul);
			}

			// object name
			place.WordI += 1;
			res = CRunner.RunCode(place, true, true, ref locals);
			place = res.place;
			// Names are lower-cased with CRunner.cul so lookups in htControls and htSubs do not
			// depend on case.
			name = res.vString.ToLower(CRunner.cul);

			// left
			place.WordI += 1;
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			left = (int)res.vDouble;

			// top
			place.WordI += 1;
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			top = (int)res.vDouble;

			// width
			place.WordI += 1;
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			width = (int)res.vDouble;

			// height
			place.WordI += 1;
			res = CRunner.RunCode(place, false, true, ref locals);
			place = res.place;
			height = (int)res.vDouble;

			// color
			Color backColor = Color.White;

			// Step past the token that ends the argument list. This form takes no colour or text
			// arguments, so the combo always starts empty, white, with black text.
			place.WordI += 1;

			cbo = new CEnhancedCombo();
			cbo.name = name;
			cbo.Left = left;
			cbo.Top = top;
			cbo.Height = height;
			cbo.Width = width;
			cbo.Text = "";
			cbo.BackColor = backColor;
			cbo.ForeColor = textColor;
			cbo.Visible = true;

			// The parent must already be registered in htControls.
			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			// Handlers are attached only for event subs already in htSubs at this point; subs
			// defined later need AddRunTimeEvent.
			AddEvents(cbo);
			CRunner.htControls.Add(name, new WrapControl(cbo, this));
			parent.Controls.Add(cbo);

			return new MethodReturn(place);
		}

		/// <summary>
		/// Hooks an event only when a sub named after the control plus "_selectionchanged",
		/// "_gotfocus" or "_lostfocus" exists, e.g. combo "cbo1" with sub "cbo1_selectionchanged".
		/// </summary>
		private void AddEvents(CEnhancedCombo cbo)
		{
			if (CRunner.htSubs.ContainsKey(cbo.name + "_selectionchanged"))
				cbo.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
			if (CRunner.htSubs.ContainsKey(cbo.name + "_gotfocus"))
				cbo.GotFocus += new EventHandler(GotFocus);
			if (CRunner.htSubs.ContainsKey(cbo.name + "_lostfocus"))
				cbo.LostFocus += new EventHandler(LostFocus);
		}

		/// <summary>
		/// Attaches one handler on request by event name. Unrecognised names are ignored, and
		/// calling twice with the same name attaches the handler twice.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedCombo cbo = (CEnhancedCombo)sender;
			switch (eventName)
			{
				case "selectionchanged":
					cbo.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
					break;
				case "gotfocus":
					cbo.GotFocus += new EventHandler(GotFocus);
					break;
				case "lostfocus":
					cbo.LostFocus += new EventHandler(LostFocus);
					break;
			}
		}

		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			CEnhancedCombo cbo = (CEnhancedCombo)sender;
			Sub foundSub = CRunner.htSubs[cbo.name + "_selectionchanged"];
			// The sub receives three strings: the selected index, the selected item's text (or ""
			// when the index is -1) and the control name. Selecting the third item of combo "c"
			// passes "2", that item's text and "c".
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { cbo.SelectedIndex.ToString(CRunner.cul), cbo.SelectedIndex >= 0 ? cbo.SelectedItem.ToString() : "", cbo.name }), foundSub);
		}

		private void GotFocus(object sender, EventArgs e)
		{
			CEnhancedCombo cbo = (CEnhancedCombo)sender;
			Sub foundSub = CRunner.htSubs[cbo.name + "_gotfocus"];
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { cbo.name }), foundSub);
		}

		private void LostFocus(object sender, EventArgs e)
		{
			CEnhancedCombo cbo = (CEnhancedCombo)sender;
			Sub foundSub = CRunner.htSubs[cbo.name + "_lostfocus"];
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { cbo.name }), foundSub);
		}

		#region ShortAdd

        /// <summary>
        /// Rebuilds a combo from one serialized designer entry and applies every stored property,
        /// including enabled state, visibility, font size and the initial items.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedCombo cbo = new CEnhancedCombo();

            // get the properties
            string parentName, name;
            int left, top, width, height;
            string text;
            Color backColor, foreColor;
            bool enabled, visible;
            string[] items;
            float FontSize;

            CBuildDesigner.ComboGetProperties(s, out parentName, out name, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out items, out FontSize);

            cbo.name = name.ToLower(CRunner.cul);
            cbo.Left = left;
            cbo.Top = top;
            cbo.Width = width;
            cbo.Height = height;
            cbo.Text = text;
            cbo.BackColor = backColor;
            cbo.ForeColor = foreColor;
            cbo.Enabled = enabled;
            cbo.Visible = visible;
            // Keeps the default font family and style and changes only the size.
            cbo.Font = new Font(cbo.Font.Name, FontSize, cbo.Font.Style);

            foreach (string item in items)
                cbo.Items.Add(item);

            // The combo is registered before the parent lookup, and events are attached last,
            // after it joins its parent.
            CRunner.htControls.Add(cbo.name, new WrapControl(cbo, this));

            // set the parent
            Control cont = (Control)((WrapControl)CRunner.htControls[parentName]).control;
            cont.Controls.Add(cbo);
            AddEvents(cbo);

        }
		#endregion



	}

}
