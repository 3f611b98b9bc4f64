/*
 * Runs the add-radio-button statement by passing the place and locals to the radio button helper,
 * then continues from the place that helper returns.
 */
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddRadioBtn : CkeyWords
    {
        public CkwAddRadioBtn(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CRadioBtn.addRadioBtn(place, ref locals).place);
        }
    }
}
