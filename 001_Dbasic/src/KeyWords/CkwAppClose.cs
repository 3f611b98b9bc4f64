/*
 * Ends the running program by closing the main form when one exists, or otherwise calling the
 * runner's CloseProgram; the place is returned unchanged.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords
{
    public class CkwAppClose : CkeyWords
    {
        public CkwAppClose(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            if (CRunner.mainForm != null)
                CRunner.mainForm.Close();
            else
                CRunner.CloseProgram();
            return new MethodReturn(place);
        }
    }
}
