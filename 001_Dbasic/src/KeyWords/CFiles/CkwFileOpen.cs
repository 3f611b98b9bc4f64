/*
 * Opens a file relative to b4pDir and registers its stream in htStreams under a connection name.
 * The read, write, get, put and close keywords later fetch the stream by that name. The connection
 * name must be a word whose sugMila is Mishtane, and the file name is an expression. The mode word
 * picks the stream: 0 makes a CStreamReader, 1 a CStreamWriter and 2 a CStreamRandom. Text modes
 * use UTF-8 unless a cASCII option selects ASCII.
 */
using System;
using System.Text;
using System.IO;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileOpen : CkeyWords {
        public CkwFileOpen(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;

            Word word = this.CRunner.nextWord(true, ref place);

            if (word.sugMila != Word.SugMila.Mishtane) {
                this.CRunner.ThrowError("Invalid Connection Name.", place.LineI);
            }

            string connectionName = word.Value;

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string fileName = rt.vString;

            place.WordI++;

            // The mode is read as a literal word, not evaluated, so it must be written as 0, 1 or
            // 2.
            string mode = this.CRunner.nextWord(true, ref place).Value;

            if (Dbasic.CRunner.b4pDir == "") {
                this.CRunner.ThrowError("Source Code must be saved before using FileOpen.", place.LineI);
            }

            Encoding coding = Encoding.UTF8;

            // A connection must be closed before reuse; its name is checked before a file is opened.
            if (this.CRunner.htStreams.Contains(connectionName)) {
                this.CRunner.ThrowError("Connection is already open.", place.LineI);
            }

            switch (mode) {
                case "0": //Input

                    // Input mode accepts an optional comma followed by cASCII, compared
                    // case-insensitively.
                    if (this.CRunner.nextWord(true, ref place).Value == ",") {
                        place.WordI++;

                        if (this.CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul) == "cascii") {
                            coding = Encoding.ASCII;
                        }
                        place.WordI++;
                    }


                    CStreamReader CSR = new CStreamReader(Path.Combine(CRunner.b4pDir, fileName), coding);
                    this.CRunner.htStreams.Add(connectionName, CSR);
                    break;


                case "1": //Output

                    string option;
                    bool bAppend = false;

                    // Output mode accepts an optional cAppend, then an optional cASCII. For
                    // example, 1, cAppend, cASCII appends in ASCII, while 1, , cASCII leaves the
                    // append slot empty and keeps append off.
                    if (this.CRunner.nextWord(true, ref place).Value == ",") {
                        option = this.CRunner.nextWord(true, ref place).Value;
                        if (option == "cappend") {
                            bAppend = true;
                            if (this.CRunner.nextWord(true, ref place).Value == ",") {
                                if (this.CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul) == "cascii") {
                                    coding = Encoding.ASCII;
                                    place.WordI++;
                                }
                            }
                        } else if (option == ",") {
                            // An empty append slot shows up as a second comma, after which only
                            // the encoding word is checked.
                            if (this.CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul) == "cascii") {
                                coding = Encoding.ASCII;
                            }
                            place.WordI++;
                        }

                    }

                    CStreamWriter CSW = new CStreamWriter(Path.Combine(CRunner.b4pDir, fileName), bAppend, coding);
                    this.CRunner.htStreams.Add(connectionName, CSW);
                    break;

                case "2":
                    // Random mode takes no options, so this only steps past the word after the
                    // mode.
                    place.WordI++;

                    // OpenOrCreate creates a missing file and opens an existing one without
                    // truncating it, for both reading and writing.
                    CStreamRandom fsRandom = new CStreamRandom(Path.Combine(CRunner.b4pDir, fileName), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    this.CRunner.htStreams.Add(connectionName, fsRandom);
                    break;
            }

            return new MethodReturn(place);
        }
    }
}
