/*
 * Runs the add-numeric-up-down statement by passing the place and locals to its helper, then
 * continues from the place that helper returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddNumUpDown : CkeyWords
    {
        public CkwAddNumUpDown(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CNumUpDown.addNumUpDown(place, ref locals).place);
        }
    }
}
