/*
 * Returns the static CRunner.scaleX both as culture-formatted text and as the raw value, without
 * moving place.
 */
namespace Dbasic.KeyWords
{
    public class CkwScreenScaleX : CkeyWords
    {
        public CkwScreenScaleX(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            
            return new MethodReturn(place, Dbasic.CRunner.scaleX.ToString(Dbasic.CRunner.cul), Dbasic.CRunner.scaleX);

        }
    }
}
