using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A numeric up-down that carries a script name, exposed through propName.
	/// </summary>
	public class CEnhancedNumUpDown : NumericUpDown, IEnhancedControl {
		public string name;
		public string propName { get { return name; } }
	}
}
