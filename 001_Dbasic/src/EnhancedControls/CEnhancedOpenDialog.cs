namespace Dbasic.EnhancedControls {
	public class CEnhancedOpenDialog {
	}
}
