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
            RunReturn rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            long i = (long)rr1.vDouble;
            place.WordI++;

            DateTime dt = new DateTime(i);

            return new MethodReturn(place, dt.Day.ToString(CRunner.cul), 0);
        }
    }
}
