/*
 * Returns the file name part of a path string without using b4pDir or the disk.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileName : CkeyWords {
        public CkwFileName(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            // For a\b\c.txt this gives c.txt; a path ending in a separator gives an empty string.
            return new MethodReturn(place, Path.GetFileName(rt.vString), 0);
        }
    }
}
