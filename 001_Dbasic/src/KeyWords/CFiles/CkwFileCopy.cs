/*
 * Copies a file, with both source and destination taken relative to b4pDir. An optional third
 * argument controls whether an existing destination is overwritten.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileCopy : CkeyWords {
        public CkwFileCopy(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string sourceFileName = rt.vString;

            place.WordI++;
            rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string destFileName = rt.vString;

            // Overwriting is the default; only the exact strings false or 0 turn it off, so False
            // leaves it on.
            bool bOverwrite = true;

            if (this.CRunner.nextWord(true, ref place).Value == ",") {
                rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                place.WordI++;
                if (rt.vString == "false" || rt.vString == "0") {
                    bOverwrite = false;
                }

            }

            // With overwrite off, File.Copy throws IOException when the destination already
            // exists.
            File.Copy(Path.Combine(CRunner.b4pDir, sourceFileName), Path.Combine(CRunner.b4pDir, destFileName), bOverwrite);

            return new MethodReturn(place);
        }
    }
}
