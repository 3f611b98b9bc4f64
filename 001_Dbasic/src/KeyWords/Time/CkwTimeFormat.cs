using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeFormat : CkeyWords
    {
        public CkwTimeFormat(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
