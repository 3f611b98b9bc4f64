using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeMinute : CkeyWords
    {
        public CkwTimeMinute(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
