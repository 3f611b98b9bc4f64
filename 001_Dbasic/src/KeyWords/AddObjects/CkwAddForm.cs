/*
 * Runs the add-form statement by handing the current place and locals to the runner's form helper,
 * then continues from the place that helper returns.
 */
using System.Windows.Forms;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddForm : CkeyWords
    {
        public CkwAddForm(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.Cform.addForm(place, ref locals).place);
        }
    }
}
