/*
 * Evaluates four arguments in order (a tick count, then hours, minutes and seconds), stepping one
 * word past each, and returns the shifted moment as a tick count in text.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeAdd : CkeyWords
    {
        public CkwTimeAdd(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // Any fraction of the tick count is dropped by the cast.
            long tics = (long)rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            double hours = rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            double minutes = rr.vDouble;
            place.WordI++;

            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            double seconds = rr.vDouble;
            place.WordI++;

            // Example: 0 ticks, 1.5 hours, 0 minutes and 30 seconds make 5430 s, returned as
            // "54300000000"; negative amounts move back.
            DateTime dt = new DateTime(tics);
            dt = dt.AddHours(hours);
            dt = dt.AddMinutes(minutes);
            dt = dt.AddSeconds(seconds);

            return new MethodReturn(place, dt.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
