/*
 * Evaluates one numeric argument and returns the single character with that code as a string,
 * skipping one word before and after the argument.
 */
namespace Dbasic.KeyWords.CString
{
    public class CkwChr : CkeyWords
    {
        public CkwChr(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;

            place.WordI++;
            double code = rr.vDouble;

            // The cast to char truncates the double, so 65.9 gives "A".
            return new MethodReturn(place, ((char)code).ToString(CRunner.cul), 0);
        }
    }
}
