/*
 * Writes one byte at a given offset of a random-access connection.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFilePutByte : CkeyWords {
        public CkwFilePutByte(CRunner CRunner)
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

            rt = this.CRunner.RunCode(place, false, true, ref locals);
            place = rt.place;
            place.WordI++;

            FileStream fs = (FileStream)this.CRunner.htStreams[connectionName];
            // Seeking first makes each call independent of where the previous read or write left
            // the stream.
            fs.Seek(pos, SeekOrigin.Begin);


            // The double is narrowed to a byte by truncation, so 65.9 writes 65; only values from
            // 0 to 255 fit.
            fs.WriteByte((byte)rt.vDouble);

            return new MethodReturn(place);
        }
    }
}
