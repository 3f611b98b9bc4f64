using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrSplit : CkeyWords
    {
        public CkwStrSplit(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
