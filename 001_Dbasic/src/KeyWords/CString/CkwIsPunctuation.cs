/*
 * Evaluates one string argument and reports whether its first character is punctuation, as
 * lowercase "true" or "false".
 */
using System;


namespace Dbasic.KeyWords.CString
{
    public class CkwIsPunctuation:CkeyWords
    {
        public CkwIsPunctuation(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            // Only index 0 is tested, so "!x" gives "true". An empty string makes the indexer
            // throw.
            return new MethodReturn(place, Char.IsPunctuation(rr.vString[0]).ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul));
        }
    }
}
