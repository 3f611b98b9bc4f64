/*
 * Evaluates one numeric argument and returns its arctangent in radians as text in the runner's
 * culture, skipping one word before the argument and one after.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwATan : CkeyWords
    {
        public CkwATan(CRunner CRunner)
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

            // Math.Atan accepts any input and always lands between -π/2 and π/2; for example 1
            // gives about 0.785.
            return new MethodReturn(place, Math.Atan(value).ToString(CRunner.cul), 0);
        }
    }
}
