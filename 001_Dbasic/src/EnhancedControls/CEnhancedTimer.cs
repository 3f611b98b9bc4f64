/*
 * Windows Forms timer tagged with the name scripts use.
 */
using System.Windows.Forms;
using Dbasic;

namespace Dbasic.EnhancedControls
{
	public class CEnhancedTimer : Timer, IEnhancedControl
	{
		public string name;

		public string propName { get{return name;} }
	}
}
