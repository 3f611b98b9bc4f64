/*
 * Evaluates one numeric argument as ticks, truncating it to long, and returns that date's day of
 * the month, 1 to 31, as text in the runner's culture.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateDay : CkeyWords
    {
        public CkwDateDay(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            long ticks = (long)rr.vDouble;
            place.WordI++;

            DateTime dt = new DateTime(ticks);

            return new MethodReturn(place, dt.Day.ToString(CRunner.cul), 0);
        }
    }
}
