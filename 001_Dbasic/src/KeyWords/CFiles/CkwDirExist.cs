/*
 * Evaluates a path, resolves it against b4pDir and reports whether that directory exists, as the
 * text true or false.
 */
using System;
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwDirExist : CkeyWords {
        public CkwDirExist (CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            // bool.ToString gives True or False, which is lowered here to true or false.
            return new MethodReturn(place, Directory.Exists(Path.Combine(CRunner.b4pDir, rt.vString)).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
        }
    }
}
