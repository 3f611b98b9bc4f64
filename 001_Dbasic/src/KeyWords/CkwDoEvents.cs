/*
 * Lets Windows Forms process pending messages during a running script, then continues at the same
 * place.
 */
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
	public class CkwDoEvents : CkeyWords
	{
		public CkwDoEvents(CRunner CRunner) : 
            base(CRunner){}

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            Application.DoEvents();                
            return new MethodReturn(place);
        }
	}
}
