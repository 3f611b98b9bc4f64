/*
 * Returns the size in bytes of a file relative to b4pDir, as text formatted with cul.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileSize : CkeyWords {
        public CkwFileSize (CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            FileInfo fi = new FileInfo(Path.Combine(CRunner.b4pDir, rt.vString));


            // FileInfo.Length throws FileNotFoundException when the file does not exist.
            return new MethodReturn(place, fi.Length.ToString(CRunner.cul), 0);
        }
    }
}
