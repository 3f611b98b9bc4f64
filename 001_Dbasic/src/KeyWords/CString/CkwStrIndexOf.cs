using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrIndexOf : CkeyWords
    {
        public CkwStrIndexOf(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            throw new NotImplementedException();
        }
    }
}
