using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A menu item that carries a script name, exposed through propName.
	/// </summary>
	public class CEnhancedMenu : MenuItem, IEnhancedControl {
		public string name;
		public string propName { get { return name; } }
	}
}
