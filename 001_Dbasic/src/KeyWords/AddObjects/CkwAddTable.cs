/*
 * Runs the add-table statement by passing the place and locals to the runner's table helper, then
 * continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddTable : CkeyWords
    {
        public CkwAddTable(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CTable.addTable(place, ref locals).place);
        }
    }
}
