namespace Dbasic {
	/// <summary>
	/// A runtime control that carries its script name, so shared code can read it back. It sits
	/// in the Dbasic namespace, where KeyWords code such as CkwGetControls finds it without a
	/// using directive.
	/// </summary>
	public interface IEnhancedControl {
		string propName { get; }
	}
}
