/*
 * Reads three strings, a text, an old value and a new value, and returns the text with every match
 * of the old value replaced by the new one.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrReplace : CkeyWords
    {
        public CkwStrReplace(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// StrReplace(text, old, new) replaces every occurrence of old.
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
            // An empty old value makes String.Replace throw an ArgumentException.
            String oldValue = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String newValue = rr.vString;
            place.WordI += 1;
            // String.Replace scans left to right without overlaps, so "aaa" with "aa" and "b"
            // gives "ba".
            return new MethodReturn(place, s.Replace(oldValue, newValue));
        }
    }
}
