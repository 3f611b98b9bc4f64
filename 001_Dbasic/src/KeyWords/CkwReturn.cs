/*
 * Sets the runner's return flag and records the current place in ReturnPlace, leaving place itself
 * unmoved.
 */
namespace Dbasic.KeyWords
{
    public class CkwReturn:CkeyWords
    {
        public CkwReturn(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            CRunner.blnReturnFlag = true;
            CRunner.ReturnPlace = place;
            return new MethodReturn(place);
        }
    }
}
