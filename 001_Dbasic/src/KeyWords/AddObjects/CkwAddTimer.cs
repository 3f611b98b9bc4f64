/*
 * Runs the add-timer statement by passing the place and locals to the runner's timer helper, then
 * continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddTimer : CkeyWords
    {
        public CkwAddTimer(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CTimer.addTimer(place, ref locals).place);
        }
    }
}
