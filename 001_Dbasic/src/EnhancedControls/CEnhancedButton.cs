/*
 * Windows Forms button carrying a public name that propName returns.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedButton : Button, IEnhancedControl {
		public string name;
		public string propName { get { return name; } }
	}
}
