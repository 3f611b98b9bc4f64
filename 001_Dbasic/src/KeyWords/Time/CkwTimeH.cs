using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeH : CkeyWords
    {
        public CkwTimeH(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
