/*
 * Returns the byte at a given offset of a random-access connection, as decimal text.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileGetByte : CkeyWords {
        public CkwFileGetByte(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;
            RunReturn rt = this.CRunner.RunCode(place, false, true, ref locals);
            place = rt.place;
            long pos = (long)rt.vDouble;
            place.WordI++;

            FileStream fs = (FileStream)CRunner.htStreams[connectionName];

            fs.Seek(pos, SeekOrigin.Begin);


            // ReadByte returns -1 at or past the end of the stream, so the result is then the text
            // -1.
            return new MethodReturn(place, fs.ReadByte().ToString(CRunner.cul), 0);
        }

    }
}
