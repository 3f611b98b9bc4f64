/*
 * Writes at a byte offset of a random-access connection. The literal word true writes a string
 * expression as bytes from CRunner.ae. The word false writes a number in its eight-byte double
 * form, which is what FileGet reads back.
 */
using System;
using System.Text;
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFilePut : CkeyWords {
        public CkwFilePut(CRunner CRunner)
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
            // The type selector is read as a word, not evaluated, so a variable holding true does
            // not select the string form.
            string word = this.CRunner.nextWord(true, ref place).Value;
            place.WordI++;


            FileStream fs = (FileStream)this.CRunner.htStreams[connectionName];

            byte[] bytes;

            switch (word) {
                case "true":
                    rt = this.CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    bytes = CRunner.ae.GetBytes(rt.vString);
                    fs.Seek(pos, SeekOrigin.Begin);
                    fs.Write(bytes, 0, bytes.Length);

                    break;
                case "false":
                    rt = this.CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // BitConverter gives eight bytes in machine order, so a value such as 1.5
                    // written here is read back by FileGet's no-length form at the same offset.
                    bytes = BitConverter.GetBytes(rt.vDouble);
                    fs.Seek(pos, SeekOrigin.Begin);
                    fs.Write(bytes, 0, bytes.Length);


                    break;
            }



            return new MethodReturn(place);
        }
    }
}
