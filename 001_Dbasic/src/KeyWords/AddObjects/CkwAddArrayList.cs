/*
 * Handles this keyword by delegating to CRunner.CArrayList.addArrayList and returning only the
 * place where that call stopped.
 */
using Dbasic.Other;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddArrayList : CkeyWords
    {
        public CkwAddArrayList(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CArrayList.addArrayList(place, ref locals).place);
        }
    }
}
