using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeM : CkeyWords
    {
        public CkwTimeM(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
