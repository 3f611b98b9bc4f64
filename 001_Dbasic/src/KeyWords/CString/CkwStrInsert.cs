/*
 * Reads a text, a numeric position and a value, then returns the text with the value inserted at
 * that position.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrInsert : CkeyWords
    {
        public CkwStrInsert(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// StrInsert(text, start, value) returns text with value inserted at the zero-based start.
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
            // The cast truncates toward zero, so 1.7 becomes 1.
            int start = (int)rr.vDouble;
            place.WordI += 1;
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String value = rr.vString;
            place.WordI += 1;
            // A start below zero or past the length makes Insert throw; for "abc", 1, "X" the
            // result is "aXbc".
            return new MethodReturn(place, s.Insert(start, value));
        }
    }
}
