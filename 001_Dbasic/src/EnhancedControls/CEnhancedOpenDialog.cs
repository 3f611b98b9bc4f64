using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// Pairs a script name with an open-file dialog; htControls stores the bare dialog.
	/// </summary>
	public class CEnhancedOpenDialog {
		public string name;
		public OpenFileDialog control = new OpenFileDialog();
	}
}
