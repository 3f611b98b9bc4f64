using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrToUpper : CkeyWords
    {
        public CkwStrToUpper(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
