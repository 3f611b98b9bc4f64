/*
 * Returns the floor of one parenthesised numeric argument as text in the runner's culture.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwInt:CkeyWords
    {
        public CkwInt(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Double val = rr.vDouble;

            // Floor rounds toward negative infinity, so -2.5 yields "-3" and 2.9 yields "2".
            return new MethodReturn(place, Math.Floor(val).ToString(Dbasic.CRunner.cul));
        }
    }
}
