using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeAdd : CkeyWords
    {
        public CkwTimeAdd(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
