/*
 * Returns the local clock's current second as culture-formatted text; it reads no argument, so the
 * place comes back unchanged.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeS : CkeyWords
    {
        public CkwTimeS(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Current second, 0 to 59.
            return new MethodReturn(place, DateTime.Now.Second.ToString(CRunner.cul), 0);
        }
    }
}
