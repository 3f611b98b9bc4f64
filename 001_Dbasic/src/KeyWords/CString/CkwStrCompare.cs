/*
 * Compares two string arguments with String.Compare under the runner's culture and returns the
 * signed result as text. An optional third numeric argument chooses whether case matters.
 */
using System;


namespace Dbasic.KeyWords.CString
{
    public class CkwStrCompare:CkeyWords
    {
        public CkwStrCompare(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s1 = rr.vString;
            place.WordI += 1;
            rr=CRunner.RunCode(place, true, true, ref locals);
            String s2 = rr.vString;
            place = rr.place;
            Int32 cmpResult;
            // This word is consumed either way. A comma leads on to the flag argument; otherwise
            // the consumed word is the closing parenthesis.
            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                // Steps over the closing parenthesis that follows the flag.
                place.WordI += 1;
                // A flag of 0 compares case-sensitively. Any other flag, or no flag, ignores case,
                // so "a" against "A" then gives "0".
                if (rr.vDouble == 0.0)
                {
                    cmpResult= String.Compare(s1, s2,false , Dbasic.CRunner.cul);
                }
                else
                {
                    cmpResult=String.Compare(s1, s2, true, Dbasic.CRunner.cul);
                }
            }else
                    cmpResult=String.Compare(s1, s2 , true, Dbasic.CRunner.cul);
            return new MethodReturn(place, cmpResult.ToString(Dbasic.CRunner.cul));
        }
    }
}
