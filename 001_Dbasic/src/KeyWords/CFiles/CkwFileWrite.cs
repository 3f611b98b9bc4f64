/*
 * Writes a string expression as one line to a connection whose stream is a StreamWriter, as opened
 * in output mode.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileWrite : CkeyWords {
        public CkwFileWrite(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            StreamWriter sw = (StreamWriter)this.CRunner.htStreams[connectionName];
            // WriteLine adds the writer's line terminator, so each call makes a separate line that
            // FileRead returns one at a time.
            sw.WriteLine(rt.vString);

            return new MethodReturn(place);
        }
    }
}
