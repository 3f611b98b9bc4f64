/*
 * Returns the square root of one parenthesised numeric argument as culture-formatted text.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwSqrt:CkeyWords
    {
        public CkwSqrt(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;

            // For example, 9 yields "3". A negative argument gives NaN rather than an error.
            return new MethodReturn(place, Math.Sqrt(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
