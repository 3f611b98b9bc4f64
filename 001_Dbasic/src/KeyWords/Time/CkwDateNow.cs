/*
 * Returns the current local time as a tick count, formatted as text in the runner's culture,
 * without reading any argument.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateNow : CkeyWords
    {
        public CkwDateNow(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, DateTime.Now.Ticks.ToString(CRunner.cul), 0);
        }
    }
}
