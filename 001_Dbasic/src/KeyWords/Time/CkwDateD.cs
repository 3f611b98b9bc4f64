/*
 * Returns today's day of the month from the local clock as text in the runner's culture, reading
 * no argument.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateD : CkeyWords
    {
        public CkwDateD(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, DateTime.Now.Day.ToString(CRunner.cul), 0);
        }
    }
}
