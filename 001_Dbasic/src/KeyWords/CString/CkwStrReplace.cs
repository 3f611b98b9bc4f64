using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrReplace : CkeyWords
    {
        public CkwStrReplace(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
