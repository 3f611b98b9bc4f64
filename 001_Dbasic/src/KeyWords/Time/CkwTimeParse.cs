using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeParse : CkeyWords
    {
        public CkwTimeParse(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
