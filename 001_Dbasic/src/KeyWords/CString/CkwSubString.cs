/*
 * Reads a text, a numeric start and a numeric count, then returns that slice of the text.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwSubString : CkeyWords
    {
        public CkwSubString(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// SubString(text, start, count) returns count characters from the zero-based start.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // The casts truncate toward zero, so a start of 1.9 becomes 1.
            int start = (int)rr.vDouble;
            place.WordI += 1;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int count = (int)rr.vDouble;
            place.WordI += 1;
            // Substring throws if start or count is negative or if start plus count passes the
            // length; for "hello", 1, 3 the result is "ell".
            return new MethodReturn(place, s.Substring(start, count));
        }
    }
}
