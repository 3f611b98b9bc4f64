/*
 * Sets blnExitFlag; the Do and For loops check it after each pass, stop, and then clear it.
 */
namespace Dbasic.KeyWords
{
	public class CkwExit : CkeyWords
	{
		public CkwExit(CRunner CRunner):
			base(CRunner){}

        public override MethodReturn Method(Place place, ref Locals locals)
        {

            this.CRunner.blnExitFlag = true;

            return new MethodReturn(place);
		}
	}
}
