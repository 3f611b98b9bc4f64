/*
 * Returns the current year from the local clock as text in the runner's culture, reading no
 * argument.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateY : CkeyWords
    {
        public CkwDateY(CRunner CRunner)
            :
            base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, DateTime.Now.Year.ToString(CRunner.cul), 0);
        }
    }
}
