/*
 * Evaluates one numeric argument as ticks, truncating it to long, and returns the day of the week
 * for that date.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateDayOfWeek : CkeyWords
    {
        public CkwDateDayOfWeek(CRunner CRunner)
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

            // DayOfWeek.ToString gives the enum name, such as Monday, rather than a number, and it
            // ignores the runner's culture.
            return new MethodReturn(place, dt.DayOfWeek.ToString(), 0);
        }
    }
}
