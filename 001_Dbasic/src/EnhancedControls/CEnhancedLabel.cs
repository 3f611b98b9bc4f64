using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedLabel : Label {
	}
}
