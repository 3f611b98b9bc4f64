namespace Dbasic.EnhancedControls {
	public class CEnhancedSaveDialog {
	}
}
