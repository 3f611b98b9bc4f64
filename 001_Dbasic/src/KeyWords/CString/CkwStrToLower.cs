/*
 * Evaluates one string argument and returns it lowercased with the casing rules of CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrToLower : CkeyWords
    {
        public CkwStrToLower(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            // Moves past the closing word so the caller continues after the call.
            place.WordI += 1;
            return new MethodReturn(place, s.ToLower(Dbasic.CRunner.cul));
        }
    }
}
