using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A panel that carries a script name, exposed through propName.
	/// </summary>
	public class CEnhancedPanel : Panel, IEnhancedControl {
		public string name;
		public string propName { get { return name; } }
	}
}
