/*
 * Runs the add-textbox statement by handing the current place and locals to the runner's textbox
 * helper, then continues from the place that helper returns.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddTextBox : CkeyWords
    {
        public CkwAddTextBox(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CtextBox.addTextBox(place, ref locals).place);
        }
    }
}
