using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrInsert : CkeyWords
    {
        public CkwStrInsert(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
