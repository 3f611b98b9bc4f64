/*
 * Reads a parenthesised color through CRunner.GetColor and stores it in CRunner.TransColor,
 * returning no value.
 */
namespace Dbasic.KeyWords
{
    public class CkwSetTransparentColor : CkeyWords
    {

        public CkwSetTransparentColor(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;//(
            CRunner.TransColor = CRunner.GetColor(ref place, ref locals);
            place.WordI++;//)
            return new MethodReturn(place);
        }
    }
}
