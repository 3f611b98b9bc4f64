using System;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
    public class CkwWaitCursor : CkeyWords
    {
        public CkwWaitCursor(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// Only "true", in any case, shows the wait cursor; every other value restores the default.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            if (rr.vString.ToLower(Dbasic.CRunner.cul) == "true")
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
            return new MethodReturn(place);
        }
    }
}
