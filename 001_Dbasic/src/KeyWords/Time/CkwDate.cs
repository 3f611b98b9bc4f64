/*
 * Formats a tick count as date text. One numeric argument is evaluated, truncated to long ticks,
 * and formatted with the runner's dateFormat and culture.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDate : CkeyWords
    {
        public CkwDate(CRunner CRunner)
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

            // Ticks outside DateTime's range, such as negative values, make the constructor throw;
            // 0 means midnight on 1 January of year 1.
            DateTime dt = new DateTime(ticks);

            return new MethodReturn(place, dt.ToString(CRunner.dateFormat, CRunner.cul), 0);
        }
    }
}
