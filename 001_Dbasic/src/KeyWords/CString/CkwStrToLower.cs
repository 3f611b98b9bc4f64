using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrToLower : CkeyWords
    {
        public CkwStrToLower(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
