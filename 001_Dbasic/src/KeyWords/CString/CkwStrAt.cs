/*
 * Takes a string and a numeric position and returns the character at that zero-based index as a
 * one-character string.
 */
using System;


namespace Dbasic.KeyWords.CString
{
    public class CkwStrAt : CkeyWords
    {
        public CkwStrAt(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place,false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            // The cast truncates, so 1.9 reads index 1. A negative or too-large position makes the
            // string indexer throw.
            int intPos = (int)rr.vDouble;
            return new MethodReturn(place, s[intPos].ToString(Dbasic.CRunner.cul));
        }
    }
}
