/*
 * Pauses the interpreter thread for the number of milliseconds given by one numeric argument.
 */
using System;

using System.Threading;

namespace Dbasic.KeyWords
{
    public class CkwSleep: CkeyWords
    {
        public CkwSleep(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr=CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            // The cast truncates, so 2.9 sleeps 2 ms. A value of -1 waits forever, and other
            // negatives throw.
            Thread.Sleep((Int32)(rr.vDouble));
            return new MethodReturn(place);
        }
    }
}
