using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrRemove : CkeyWords
    {
        public CkwStrRemove(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
