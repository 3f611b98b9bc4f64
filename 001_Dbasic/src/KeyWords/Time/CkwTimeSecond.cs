using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeSecond : CkeyWords
    {
        public CkwTimeSecond(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
