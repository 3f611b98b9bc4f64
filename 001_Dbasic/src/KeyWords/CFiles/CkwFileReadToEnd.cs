/*
 * Returns all remaining text of a connection opened for input, starting from its current position.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileReadToEnd : CkeyWords {
        public CkwFileReadToEnd(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;

            StreamReader sr = (StreamReader)this.CRunner.htStreams[connectionName];

            // Unlike FileRead there is no @eof@ marker; at end of stream this returns an empty
            // string.
            string text = sr.ReadToEnd();


            return new MethodReturn(place, text, 0);
        }
    }
}
