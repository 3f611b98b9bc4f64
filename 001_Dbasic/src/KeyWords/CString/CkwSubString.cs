using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwSubString : CkeyWords
    {
        public CkwSubString(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
