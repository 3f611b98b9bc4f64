namespace Dbasic.EnhancedControls {
	public interface IEnhancedControl {
		string propName { get; }
	}
}
