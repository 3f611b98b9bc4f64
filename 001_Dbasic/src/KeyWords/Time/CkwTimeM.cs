/*
 * Returns the local clock's current minute as culture-formatted text; it reads no argument, so the
 * place comes back unchanged.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeM : CkeyWords
    {
        public CkwTimeM(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Current minute, 0 to 59.
            return new MethodReturn(place, DateTime.Now.Minute.ToString(CRunner.cul), 0);
        }
    }
}
