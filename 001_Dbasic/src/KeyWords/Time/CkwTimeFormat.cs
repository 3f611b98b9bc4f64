/*
 * Evaluates a text argument and stores it in the static CRunner.timeFormat, which later CkwTime
 * output and CkwTimeParse input use until it is set again; no value is returned.
 */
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

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI++;

            // Taken as given: "mm" already means minutes in a time format.
            Dbasic.CRunner.timeFormat = rr.vString;
            return new MethodReturn(place);
        }
    }
}
