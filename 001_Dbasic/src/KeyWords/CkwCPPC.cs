/*
 * Returns the constant string "true" without reading any argument, leaving the place where it was.
 */
namespace Dbasic.KeyWords
{
    public class CkwCPPC : CkeyWords
    {
        public CkwCPPC(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, "true", 0);
        }
    }
}
