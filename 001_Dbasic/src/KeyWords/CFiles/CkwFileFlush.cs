/*
 * Looks the connection's bare-word name up in htStreams, flushes that stream, and returns the
 * place just past the word after the name.
 */
using System;
using System.Collections.Generic;

namespace Dbasic.KeyWords.CFiles {
    /// <summary>
    /// Implements FileFlush: writes a connection's buffered data to its file.
    /// </summary>
    public class CkwFileFlush : CkeyWords {
        public CkwFileFlush(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            // The name is read as a single word, not evaluated through RunCode like other
            // arguments.
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;

            ((IStream)this.CRunner.htStreams[connectionName]).Flush();

            return new MethodReturn(place);
        }
    }
}
