using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrLength : CkeyWords
    {
        public CkwStrLength(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
