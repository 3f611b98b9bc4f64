/*
 * Returns the runner's b4pDir as the keyword's string value without reading any argument; an empty
 * b4pDir is reported through the runner's ThrowError, using the current line.
 */
using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.CFiles
{
    public class CkwAppPath : CkeyWords
    {
        public CkwAppPath(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            if (CRunner.b4pDir == "")
            {
                CRunner.ThrowError("Source code must be saved first.", place.LineI);
            }
            return new MethodReturn(place, CRunner.b4pDir, 0);
        }
    }
}
