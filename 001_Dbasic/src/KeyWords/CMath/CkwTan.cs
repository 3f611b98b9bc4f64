using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwTan : CkeyWords
    {
        public CkwTan(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
