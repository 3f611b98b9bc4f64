/*
 * Evaluates one string argument and returns the numeric UTF-16 code of its first character as
 * text, skipping one word before and after the argument.
 */
namespace Dbasic.KeyWords.CString
{
    public class CkwAsc : CkeyWords
    {
        public CkwAsc(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;

            place.WordI++;
            string s = rr.vString;

            // Only the first character counts, so "AB" gives 65; an empty string has no index 0,
            // so s[0] throws.
            return new MethodReturn(place, ((int)s[0]).ToString(CRunner.cul), 0);
        }
    }
}
