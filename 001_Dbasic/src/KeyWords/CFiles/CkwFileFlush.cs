using System;

namespace Dbasic.KeyWords.CFiles
{
    public class CkwFileFlush : CkeyWords
    {
        public CkwFileFlush(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
