/*
 * Returns the static CRunner.scaleY both as culture-formatted text and as the raw value, without
 * moving place.
 */
namespace Dbasic.KeyWords
{
    public class CkwScreenScaleY : CkeyWords
    {
        public CkwScreenScaleY(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
           
            return new MethodReturn(place, Dbasic.CRunner.scaleY.ToString(Dbasic.CRunner.cul), Dbasic.CRunner.scaleY);

        }
    }
}
