/*
 * Returns a random integer between two comma-separated numeric bounds, where the lower bound is
 * included and the upper is excluded.
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwRnd:CkeyWords
    {
        /// <summary>
        /// Seeded once in the constructor, so successive calls on this instance continue one
        /// sequence.
        /// </summary>
        System.Random rnd;
        public CkwRnd(CRunner CRunner)
            : base(CRunner)
        {
            rnd = new Random();
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr =CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Int32 intMin = (Int32)rr.vDouble;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Int32 intMax = (Int32)rr.vDouble;
            // For example, Next(1, 7) yields 1 to 6. A max below min makes Next throw.
            return new MethodReturn(place, rnd.Next(intMin,intMax).ToString(Dbasic.CRunner.cul));
        }
    }
}
