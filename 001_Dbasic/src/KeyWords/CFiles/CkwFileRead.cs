/*
 * Reads the next line from a connection whose stream is a StreamReader, as opened in input mode.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileRead : CkeyWords {
        public CkwFileRead(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;

            StreamReader sr = (StreamReader)this.CRunner.htStreams[connectionName];

            string line = sr.ReadLine();

            // At end of stream ReadLine gives null, which is replaced by the text @eof@ for
            // scripts to compare against.
            if (line == null) {
                line = "@eof@";
            }

            return new MethodReturn(place, line, 0);
        }
    }
}
