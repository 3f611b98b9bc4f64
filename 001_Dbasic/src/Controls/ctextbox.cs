/*
 * Lets scripts create and drive text boxes. addTextBox builds one from a script statement and
 * ShortAdd builds one from a designer line. Both register the box in CRunner.htControls under its
 * lowercased name, add it to the parent control's Controls and wire only the events that have a
 * matching sub. Property later finds the box by that name to read or set values. The event
 * handlers run the script sub named after the box and event through CRunner.StartSub.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public class CtextBox : CControls
	{
		public CtextBox(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Reads or assigns one property of the box stored under name. A bare box name, with no dot
		/// after it, means the text property. An assignment skips one more word before the value
		/// expression. Names found in htSharedProperties go to CRunner.SharedProperties. An
		/// unmatched name does nothing and returns place as it stands.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)((WrapControl)CRunner.htControls[name]).control;
			string prop;
			if (CRunner.CheckNextWord(place))
			{
				// nextWord(false) is followed by an explicit WordI++ to step over the dot before
				// nextWord(true) reads the property name.
				if (CRunner.nextWord(false, ref place).Value != ".")
					prop = "text";
				else
				{
					place.WordI++;
					prop = CRunner.nextWord(true, ref place).Value;
				}
			}
			else
				prop = "text";

			if (assign)
				place.WordI++;

			if (CRunner.htSharedProperties.Contains(prop))
				return CRunner.SharedProperties(txt, prop, ref place, assign, ref locals);

			RunReturn rr;
			switch (prop)
			{
				case "multiline":
					// Reading gives "true" or "false" in lower case. Assigning passes the string
					// result to bool.Parse, so any text other than true or false throws
					// FormatException.
					if (!assign)
						return new MethodReturn(place, txt.Multiline.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul), 0);
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					txt.Multiline = bool.Parse(rr.vString);
					// The scroll bar follows the new value here, so turning multiline off also
					// removes the bar.
					if (txt.Multiline)
						txt.ScrollBars = ScrollBars.Vertical;
					else
						txt.ScrollBars = ScrollBars.None;
					return new MethodReturn(place);
				case "scrolltocaret":
					// Needs no value, so it behaves the same whether or not it is used as an
					// assignment.
					txt.ScrollToCaret();
					return new MethodReturn(place);
				case "selectionstart":
					if (!assign)
						return new MethodReturn(place, txt.SelectionStart.ToString(Dbasic.CRunner.cul), 0);
					// The numeric result is cast to int, which truncates: 3.7 becomes 3.
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					txt.SelectionStart = (int)rr.vDouble;
					return new MethodReturn(place);
				case "selectionlength":
					if (!assign)
						return new MethodReturn(place, txt.SelectionLength.ToString(Dbasic.CRunner.cul), 0);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					txt.SelectionLength = (int)rr.vDouble;
					return new MethodReturn(place);
				case "ignorekey":
					// Sets the flag that KeyPress checks once the keypress sub returns, which
					// suppresses the key.
					txt.handled = true;
					return new MethodReturn(place);
				default:
					return new MethodReturn(place);
			}
		}

		/// <summary>
		/// Reads seven arguments in this order, skipping one word before each: parent, name, left,
		/// top, width, height and text. The colours are fixed as black on white. The parent is
		/// looked up before the new name is added, so a missing parent fails before anything is
		/// registered. A duplicate name makes htControls.Add throw.
		/// </summary>
		public MethodReturn addTextBox(Place place, ref Locals locals)
		{
			CEnhancedTextBox txt;
			RunReturn rr;
			Color foreColor = Color.Black;
			place.WordI++;
			string controlName, text, parentName;
			int left, top, width, height;

			Word w = CRunner.nextWord(false, ref place);
			// A parent written as a plain immediate word that already names a control is taken
			// literally. Anything else is evaluated as a string expression.
			if ((w.KeyWord & Dbasic.Other.CConstants.Immediate) == Dbasic.Other.CConstants.Immediate && CRunner.htControls.Contains(w.Value.ToLower(Dbasic.CRunner.cul)))
			{
				parentName = CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul);
			}
			else
			{
				rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				parentName = rr.vString.ToLower(Dbasic.CRunner.cul);
			}

			place.WordI++;
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			controlName = rr.vString.ToLower(Dbasic.CRunner.cul);

			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			left = (int)rr.vDouble;

			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			top = (int)rr.vDouble;

			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			width = (int)rr.vDouble;

			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			height = (int)rr.vDouble;

			place.WordI++;
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			text = rr.vString;

			Color backColor = Color.FromArgb(255, 255, 255);
			place.WordI++;

			txt = new CEnhancedTextBox();
			txt.name = controlName;
			txt.Left = left;
			txt.Top = top;
			txt.Height = height;
			txt.Width = width;
			txt.Text = text;
			txt.BackColor = backColor;
			txt.ForeColor = foreColor;
			txt.Visible = true;

			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			CRunner.htControls.Add(controlName, new WrapControl(txt, this));
			parent.Controls.Add(txt);
			AddEvents(txt);
			return new MethodReturn(place);
		}

		/// <summary>
		/// A box with no matching sub never calls into the script. AddRunTimeEvent can attach a
		/// handler later.
		/// </summary>
		private void AddEvents(CEnhancedTextBox txt)
		{
			if (CRunner.htSubs.ContainsKey(txt.name + "_keypress"))
				txt.KeyPress += new KeyPressEventHandler(KeyPress);
			if (CRunner.htSubs.ContainsKey(txt.name + "_gotfocus"))
				txt.GotFocus += new EventHandler(GotFocus);
			if (CRunner.htSubs.ContainsKey(txt.name + "_lostfocus"))
				txt.LostFocus += new EventHandler(LostFocus);
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;
			// Event names other than these three are ignored.
			switch (eventName)
			{
				case "keypress":
					txt.KeyPress += new KeyPressEventHandler(KeyPress);
					break;
				case "gotfocus":
					txt.GotFocus += new EventHandler(GotFocus);
					break;
				case "lostfocus":
					txt.LostFocus += new EventHandler(LostFocus);
					break;
			}
		}

		private void KeyPress(object sender, KeyPressEventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;
			// Cleared before the sub runs, so an ignorekey from an earlier key press does not
			// carry over.
			txt.handled = false;
			Sub sub = CRunner.htSubs[txt.name + "_keypress"];
			string[] args = new string[2];
			// The sub receives the typed character first and the box name second.
			args[0] = e.KeyChar.ToString(Dbasic.CRunner.cul);
			args[1] = txt.name;
			CRunner.StartSub(sub.place, sub.createVarsForEvent(args), sub);
			// The flag is read right after StartSub returns, so only an ignorekey that runs during
			// that call suppresses the key.
			if (txt.handled)
				e.Handled = true;
		}

		private void GotFocus(object sender, EventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;
			Sub sub = CRunner.htSubs[txt.name + "_gotfocus"];
			string[] args = new string[1];
			args[0] = txt.name;
			CRunner.StartSub(sub.place, sub.createVarsForEvent(args), sub);
		}

		private void LostFocus(object sender, EventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;
			Sub sub = CRunner.htSubs[txt.name + "_lostfocus"];
			string[] args = new string[1];
			args[0] = txt.name;
			CRunner.StartSub(sub.place, sub.createVarsForEvent(args), sub);
		}

		/// <summary>
		/// Builds a box from a designer line. Unlike addTextBox, it registers the name before
		/// looking up the parent. Font keeps its name and style; only the size changes.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedTextBox txt = new CEnhancedTextBox();
			float fontSize;
			int left, top, width, height;
			string text, controlName, parentName;
			Color backColor, foreColor;
			bool enabled, visible, multiline;

			CBuildDesigner.TextBoxGetProperties(s, out parentName, out controlName, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out multiline, out fontSize);
			txt.name = controlName.ToLower(Dbasic.CRunner.cul);
			txt.Left = left;
			txt.Top = top;
			txt.Width = width;
			txt.Height = height;
			txt.Text = text;
			txt.BackColor = backColor;
			txt.ForeColor = foreColor;
			txt.Enabled = enabled;
			txt.Visible = visible;
			txt.Multiline = multiline;
			// If multiline is false, ScrollBars is left at the TextBox default of None.
			if (multiline)
				txt.ScrollBars = ScrollBars.Vertical;
			txt.Font = new Font(txt.Font.Name, fontSize, txt.Font.Style);

			CRunner.htControls.Add(txt.name, new WrapControl(txt, this));
			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			parent.Controls.Add(txt);
			AddEvents(txt);
		}
	}
}
