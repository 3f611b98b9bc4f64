/*
 * Runs the add-panel statement by passing the place and locals to the runner's panel helper, then
 * continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddPanel : CkeyWords
    {
        public CkwAddPanel(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CPanel.addPanel(place, ref locals).place);
        }
    }
}
