using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeFormat : CkeyWords
    {
        public CkwTimeFormat(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            place.WordI++;

            // Taken as given: "mm" already means minutes in a time format.
            Dbasic.CRunner.timeFormat = rr1.vString;
            return new MethodReturn(place);
        }
    }
}
