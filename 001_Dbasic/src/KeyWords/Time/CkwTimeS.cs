using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeS : CkeyWords
    {
        public CkwTimeS(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
