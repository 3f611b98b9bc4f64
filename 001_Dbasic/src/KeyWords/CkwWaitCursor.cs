using System;

namespace Dbasic.KeyWords
{
    public class CkwWaitCursor : CkeyWords
    {
        public CkwWaitCursor(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
