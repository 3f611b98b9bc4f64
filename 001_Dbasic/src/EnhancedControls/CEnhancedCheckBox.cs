/*
 * Windows Forms checkbox carrying a public name that propName returns.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedCheckBox : CheckBox, IEnhancedControl {
		public string name;
		public CEnhancedCheckBox() {
		}
		public string propName { get { return name; } }
	}
}
