using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedPanel : Panel {
	}
}
