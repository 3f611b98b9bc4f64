/*
 * Returns the sine of one parenthesised numeric argument, taken in radians, as culture-formatted
 * text.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwSin:CkeyWords
    {
        public CkwSin(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr=CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;
            
            // Because the argument is in radians, 1.5708 yields about "1", while 90 does not.
            return new MethodReturn(place,Math.Sin(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
