/*
 * Runs the add-label statement by handing the current place and locals to the runner's label
 * helper, then continues from the place that helper returns.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddLabel : CkeyWords
    {
        public CkwAddLabel(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CLabel.addLabel(place, ref locals).place);
        }
    }
}
