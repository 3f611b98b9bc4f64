using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A radio button that carries a script name, exposed through propName.
	/// </summary>
	public class CEnhancedRadioBtn : RadioButton, IEnhancedControl {
		public string name;
		public string propName { get { return name; } }
	}
}
