/*
 * Evaluates one numeric argument and returns its arcsine in radians as text in the runner's
 * culture, skipping one word before the argument and one after it.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwASin : CkeyWords
    {
        public CkwASin(CRunner CRunner)
            : base(CRunner)
        {
        }


        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI++;

            double value = rr.vDouble;

            // Math.Asin yields NaN for inputs outside -1 to 1, and that NaN is returned as text
            // rather than raising an error.
            return new MethodReturn(place, Math.Asin(value).ToString(CRunner.cul), 0);
        }
    }
}
