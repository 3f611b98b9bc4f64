/*
 * Shifts a date by whole years, months and days and returns the resulting tick count. Four numeric
 * arguments are evaluated in order (ticks, years, months, days), and each is truncated from double
 * to an integer type.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateAdd : CkeyWords
    {
        public CkwDateAdd(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            long tics = (long)rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int year = (int)rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int month = (int)rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int day = (int)rr.vDouble;
            place.WordI++;

            DateTime dt = new DateTime(tics);
            // The steps run as years, then months, then days, and AddMonths clamps to the month's
            // last day. So 31 January plus one month gives 28 or 29 February, and the added days
            // start from that clamped date; negative values subtract.
            dt = dt.AddYears(year);
            dt = dt.AddMonths(month);
            dt = dt.AddDays(day);

            return new MethodReturn(place, dt.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
