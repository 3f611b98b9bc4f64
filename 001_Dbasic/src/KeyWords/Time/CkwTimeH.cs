/*
 * Returns the local clock's current hour as culture-formatted text; it reads no argument, so the
 * place comes back unchanged.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeH : CkeyWords
    {
        public CkwTimeH(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Current hour, 0 to 23.
            return new MethodReturn(place, DateTime.Now.Hour.ToString(CRunner.cul), 0);
        }
    }
}
