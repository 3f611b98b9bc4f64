using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A label that carries a script name. When Transparent, it paints what lies under it (the
	/// form's picture, or the parent's colour) and draws its text on top.
	/// </summary>
	public class CEnhancedLabel : Label, IEnhancedControl {
		public string name;
		public bool Transparent;
		public string propName { get { return name; } }

		protected override void OnPaintBackground(PaintEventArgs e) {
			if (!Transparent)
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (!Transparent) {
				base.OnPaint(e);
				return;
			}
			if (Parent is CEnhancedForm)
				((CEnhancedForm)Parent).PaintUnder(e.Graphics, this);
			else
				e.Graphics.FillRectangle(new SolidBrush(Parent.BackColor), ClientRectangle);
			e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), ClientRectangle);
		}
	}
}
