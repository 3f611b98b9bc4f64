/*
 * Reads a text, a search value and a numeric start position, then returns the index that
 * String.IndexOf finds, as text in CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrIndexOf : CkeyWords
    {
        public CkwStrIndexOf(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// StrIndexOf(text, value, start) returns the zero-based index of value from start on, or -1.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String value = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // The cast truncates toward zero, so 2.9 becomes 2.
            int start = (int)rr.vDouble;
            place.WordI += 1;
            // A start below zero or past the text's length makes IndexOf throw; for "banana",
            // "an", 2 the result is "3".
            return new MethodReturn(place, s.IndexOf(value, start).ToString(Dbasic.CRunner.cul));
        }
    }
}
