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

            RunReturn rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            long tics = (long)rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            double hours = rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            double minutes = rr1.vDouble;
            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            double seconds = rr1.vDouble;
            place.WordI++;

            DateTime dt = new DateTime(tics);
            dt = dt.AddHours(hours);
            dt = dt.AddMinutes(minutes);
            dt = dt.AddSeconds(seconds);

            return new MethodReturn(place, dt.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
