/*
 * Runs the add-object statement by passing the place and locals to the runner's object helper,
 * then continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddObject : CkeyWords
    {
        public CkwAddObject(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CObject.AddObject(place, ref locals).place);
        }
    }
}
