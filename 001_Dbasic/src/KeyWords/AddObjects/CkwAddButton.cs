/*
 * Handles this keyword by delegating to CRunner.Cbutton.addButton and returning only the place
 * where that call stopped.
 */
using Dbasic.Other;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddButton : CkeyWords
    {
        public CkwAddButton(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.Cbutton.addButton(place, ref locals).place);
        }
    }

}
