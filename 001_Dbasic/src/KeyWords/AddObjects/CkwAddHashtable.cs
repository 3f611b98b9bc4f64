/*
 * Runs the add-hashtable statement by passing the place and locals to the runner's hashtable
 * helper, then continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddHashtable : CkeyWords
    {
        public CkwAddHashtable(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CHashtable.addHashtable(place, ref locals).place);
        }
    }
}
