using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTime : CkeyWords
    {
        public CkwTime(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
