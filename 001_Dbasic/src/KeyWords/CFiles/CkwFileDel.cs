/*
 * Deletes the file named by a string expression, relative to b4pDir.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileDel : CkeyWords {
        public CkwFileDel(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            // File.Delete raises no error when the file is absent, but it does when the folder is
            // missing.
            File.Delete(Path.Combine(CRunner.b4pDir, rt.vString));


            return new MethodReturn(place);
        }
    }
}
