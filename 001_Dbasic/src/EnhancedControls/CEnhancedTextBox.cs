/*
 * Windows Forms text box carrying the script name and a key-suppression flag.
 */
using System.Windows.Forms;
using Dbasic;

namespace Dbasic.EnhancedControls
{
	public class CEnhancedTextBox : TextBox, IEnhancedControl
	{
		public string name;

		public bool handled = false;	// only used by KeyPress

		public string propName { get{return name;} }
	}
}
