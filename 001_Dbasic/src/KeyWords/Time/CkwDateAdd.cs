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

            RunReturn rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            long tics = (long)rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int year = (int)rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int month = (int)rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int day = (int)rr1.vDouble;
            place.WordI++;

            DateTime dt = new DateTime(tics);
            // Years go first, then months, then days; the order changes results at month ends,
            // e.g. Jan 31 plus 1 month gives Feb 28 or 29 before the days are added.
            dt = dt.AddYears(year);
            dt = dt.AddMonths(month);
            dt = dt.AddDays(day);

            return new MethodReturn(place, dt.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
