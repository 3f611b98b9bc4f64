/*
 * Evaluates a file name, resolves it against b4pDir and reports whether the file exists, as
 * lowercase true or false.
 */
using System;
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileExist : CkeyWords {
        public CkwFileExist(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            // Lowering gives the same true and false text that CkwDirExist returns.
            return new MethodReturn(place, File.Exists(Path.Combine(CRunner.b4pDir, rt.vString)).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
        }
    }
}
