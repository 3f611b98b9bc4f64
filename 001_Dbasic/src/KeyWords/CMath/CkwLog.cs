/*
 * Returns the base-10 logarithm of one parenthesised numeric argument as culture-formatted text.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwLog:CkeyWords
    {
        public CkwLog(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;

            // For example, 1000 yields "3". An argument of 0 gives negative infinity and a
            // negative one gives NaN, and neither is rejected here.
            return new MethodReturn(place, Math.Log10(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
