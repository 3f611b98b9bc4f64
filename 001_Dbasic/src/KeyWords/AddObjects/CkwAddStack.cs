/*
 * Runs the add-stack statement by handing the current place and locals to the runner's stack
 * helper, then continues from the place that helper returns.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddStack : CkeyWords
    {
        public CkwAddStack(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CStack.addStack(place, ref locals).place);
        }
    }
}
