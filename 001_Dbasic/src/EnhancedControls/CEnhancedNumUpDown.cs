using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedNumUpDown : NumericUpDown {
	}
}
