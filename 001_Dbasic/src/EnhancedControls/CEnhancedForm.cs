using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedForm : Form {
	}
}
