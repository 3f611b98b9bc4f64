using System.Drawing;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls {
	/// <summary>
	/// Script wrapper for labels: the Transparent property plus the properties shared by all
	/// controls. Labels raise no events.
	/// </summary>
	public class CLabel : CControls {
		public CLabel(CRunner CRunner) : base(CRunner) { }

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) {
			CEnhancedLabel lbl = (CEnhancedLabel)((WrapControl)CRunner.htControls[name]).control;
			place.WordI++;
			string property = CRunner.nextWord(true, ref place).Value;
			if (assign)
				place.WordI++;

			if (property == "transparent") {
				if (assign) {
					RunReturn r = CRunner.RunCode(place, true, true, ref locals);
					place = r.place;
					// Only "true" or "false", in any case, are accepted; other text makes
					// bool.Parse throw.
					lbl.Transparent = bool.Parse(r.vString);
					lbl.Refresh();
					return new MethodReturn(place);
				}
				return new MethodReturn(place, lbl.Transparent.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
			}
			if (CRunner.htSharedProperties.Contains(property))
				return CRunner.SharedProperties(lbl, property, ref place, assign, ref locals);

			return new MethodReturn(place);
		}

		/// <summary>
		/// Parses "AddLabel (form or panel, name, left, top, width, height, text)". A bare word
		/// that already names a control is taken as the parent; anything else is evaluated to the
		/// parent's name.
		/// </summary>
		public MethodReturn addLabel(Place place, ref Locals locals) {
			RunReturn r;
			string parentName;
			place.WordI++;
			Word parentWord = CRunner.nextWord(false, ref place);
			if ((parentWord.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(parentWord.Value.ToLower(CRunner.cul)))
				parentName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			else {
				r = CRunner.RunCode(place, true, true, ref locals);
				place = r.place;
				parentName = r.vString.ToLower(CRunner.cul);
			}

			place.WordI++;
			r = CRunner.RunCode(place, true, true, ref locals);
			place = r.place;
			string lblName = r.vString.ToLower(CRunner.cul);

			place.WordI++;
			r = CRunner.RunCode(place, false, true, ref locals);
			place = r.place;
			int left = (int)r.vDouble;

			place.WordI++;
			r = CRunner.RunCode(place, false, true, ref locals);
			place = r.place;
			int top = (int)r.vDouble;

			place.WordI++;
			r = CRunner.RunCode(place, false, true, ref locals);
			place = r.place;
			int width = (int)r.vDouble;

			place.WordI++;
			r = CRunner.RunCode(place, false, true, ref locals);
			place = r.place;
			int height = (int)r.vDouble;

			place.WordI++;
			r = CRunner.RunCode(place, true, true, ref locals);
			place = r.place;
			string text = r.vString;

			place.WordI++;

			// New labels get the designer's default grey with black text.
			CEnhancedLabel lbl = new CEnhancedLabel();
			lbl.name = lblName;
			lbl.Left = left;
			lbl.Top = top;
			lbl.Width = width;
			lbl.Height = height;
			lbl.Text = text;
			lbl.BackColor = Color.FromArgb(-2830136);
			lbl.ForeColor = Color.Black;
			lbl.Visible = true;

			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			CRunner.htControls.Add(lblName, new WrapControl(lbl, this));
			parent.Controls.Add(lbl);
			return new MethodReturn(place);
		}

		public override void AddRunTimeEvent(object sender, string eventName) {
		}

		/// <summary>
		/// Builds a label from a designer record, including colours, state, font size and
		/// Transparent.
		/// </summary>
		public override void ShortAdd(string s) {
			string formName, lblName, text;
			int left, top, width, height;
			Color back, fore;
			bool enabled, visible, transparent;
			float fontSize;
			CBuildDesigner.LabelGetProperties(s, out formName, out lblName, out left, out top, out width, out height, out text, out back, out fore, out enabled, out visible, out fontSize, out transparent);

			CEnhancedLabel lbl = new CEnhancedLabel();
			lbl.name = lblName.ToLower(CRunner.cul);
			lbl.Left = left;
			lbl.Top = top;
			lbl.Width = width;
			lbl.Height = height;
			lbl.Text = text;
			lbl.BackColor = back;
			lbl.ForeColor = fore;
			lbl.Enabled = enabled;
			lbl.Visible = visible;
			lbl.Transparent = transparent;
			lbl.Font = new Font(lbl.Font.Name, fontSize, lbl.Font.Style);

			CRunner.htControls.Add(lbl.name, new WrapControl(lbl, this));
			Control parent = (Control)((WrapControl)CRunner.htControls[formName]).control;
			parent.Controls.Add(lbl);
		}
	}
}
