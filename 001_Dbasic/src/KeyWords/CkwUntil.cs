using System;

namespace Dbasic.KeyWords
{
    public class CkwUntil : CkeyWords
    {
        public CkwUntil(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
