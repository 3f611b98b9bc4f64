using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// Pairs a script name with a save-file dialog; htControls stores the bare dialog.
	/// </summary>
	public class CEnhancedSaveDialog {
		public string name;
		public SaveFileDialog control = new SaveFileDialog();
	}
}
