/*
 * Evaluates one numeric argument taken as radians and returns its cosine as text in the runner's
 * culture, skipping one word before and after the argument.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwCos : CkeyWords
    {
        public CkwCos(CRunner CRunner)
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

            // The input is read as radians, not degrees: 3.14159 gives about -1, while 180 gives
            // about -0.598.
            return new MethodReturn(place, Math.Cos(value).ToString(CRunner.cul), 0);
        }
    }
}
