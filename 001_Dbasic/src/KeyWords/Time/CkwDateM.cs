/*
 * Returns the current month, 1 to 12, from the local clock as text in the runner's culture,
 * reading no argument.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateM : CkeyWords
    {
        public CkwDateM(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, DateTime.Now.Month.ToString(CRunner.cul), 0);
        }
    }
}
