/*
 * Evaluates one string argument and returns its character count as text in CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrLength : CkeyWords
    {
        public CkwStrLength(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// StrLength(text) returns the number of characters.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            // Moves past the closing word so the caller continues after the call.
            place.WordI += 1;
            // An empty text gives "0".
            return new MethodReturn(place, s.Length.ToString(Dbasic.CRunner.cul));
        }
    }
}
