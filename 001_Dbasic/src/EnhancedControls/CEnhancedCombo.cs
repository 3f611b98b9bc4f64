/*
 * Windows Forms combo box carrying a public name that propName returns.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedCombo : ComboBox, IEnhancedControl {
		public string name;
		public CEnhancedCombo() {
		}
		public string propName { get { return name; } }
	}
}
