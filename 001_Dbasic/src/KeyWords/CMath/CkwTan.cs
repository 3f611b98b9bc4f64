/*
 * Reads one numeric argument and returns its tangent as text in CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwTan : CkeyWords
    {
        public CkwTan(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// Tan(radians), like Sin.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Steps over the word before the argument; the step after it moves past the closing
            // word.
            place.WordI += 1;
            RunReturn rr=CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;
            
            // Math.Tan takes radians, so Tan(0) returns "0".
            return new MethodReturn(place,Math.Tan(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
