/*
 * Returns the natural logarithm of one parenthesised numeric argument as culture-formatted text.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwLN:CkeyWords
    {
        public CkwLN(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;

            // Math.Log gives NaN for a negative argument and negative infinity for 0, and both are
            // returned as text.
            return new MethodReturn(place, Math.Log(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
