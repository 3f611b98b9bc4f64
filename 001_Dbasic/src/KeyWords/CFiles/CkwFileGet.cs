/*
 * Reads from a random-access connection at a byte offset. With a length argument it returns that
 * many bytes, turned into text by CRunner.ae. Without one it reads eight bytes as a double and
 * returns it formatted with cul. These are the two forms that FilePut writes.
 */
using System;
using System.Text;
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileGet : CkeyWords {
        public CkwFileGet(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;
            RunReturn rt = this.CRunner.RunCode(place, false, true, ref locals);
            place = rt.place;
            // The offset is truncated toward zero, so 10.9 becomes 10.
            long pos = (long)rt.vDouble;

            FileStream fs = (FileStream)this.CRunner.htStreams[connectionName];

            if (this.CRunner.nextWord(true, ref place).Value == ",") {

                rt = this.CRunner.RunCode(place, false, true, ref locals);
                place = rt.place;
                place.WordI++;

                byte[] bytes = new byte[(int)rt.vDouble];

                fs.Seek(pos, SeekOrigin.Begin);
                // Read may return fewer bytes near the end of the file; any bytes it does not fill
                // stay zero.
                fs.Read(bytes, 0, bytes.Length);

                return new MethodReturn(place, this.CRunner.ae.GetString(bytes, 0, bytes.Length), 0);

            }

            byte[] bytesD = new byte[8];

            fs.Seek(pos, SeekOrigin.Begin);
            fs.Read(bytesD, 0, 8);

            return new MethodReturn(place, BitConverter.ToDouble(bytesD, 0).ToString(CRunner.cul), 0);
        }
    }
}
