/*
 * Runs the add-image statement by handing the place and locals to the runner's image helper, then
 * continues execution from the place that helper returns.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddImage : CkeyWords
    {
        public CkwAddImage(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImage.addImage(place, ref locals).place);
        }
    }

}
