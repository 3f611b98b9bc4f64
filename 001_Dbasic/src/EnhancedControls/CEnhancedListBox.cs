using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A list box that carries a script name. selectionEvent is cleared while the script changes
	/// the items, so the selection handler ignores those changes.
	/// </summary>
	public class CEnhancedListBox : ListBox, IEnhancedControl {
		public string name;
		public bool selectionEvent = true;
		public string propName { get { return name; } }
	}
}
