using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeHour : CkeyWords
    {
        public CkwTimeHour(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
