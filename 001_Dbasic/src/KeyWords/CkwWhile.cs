using System;

namespace Dbasic.KeyWords
{
    public class CkwWhile : CkeyWords
    {
        public CkwWhile(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
