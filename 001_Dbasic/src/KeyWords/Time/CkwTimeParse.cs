using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeParse : CkeyWords
    {
        public CkwTimeParse(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI++;

            DateTime dt;

            try
            {
                // The date part is today's.
                dt = DateTime.ParseExact(rr.vString, Dbasic.CRunner.timeFormat, CRunner.cul);
            }
            catch
            {
                // A string that does not match timeFormat yields 0 ticks instead of an error.
                dt = new DateTime(0);
            }
            return new MethodReturn(place, dt.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
