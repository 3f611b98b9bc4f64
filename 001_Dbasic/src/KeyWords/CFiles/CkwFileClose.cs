/*
 * Closes the stream registered under a connection name and removes it from htStreams. A name that
 * is not registered is ignored.
 */
using System;
using System.Collections.Generic;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileClose : CkeyWords {
        public CkwFileClose(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            // The name is used as written, so it must match the key that FileOpen stored.
            string connectionName = this.CRunner.nextWord(true, ref place).Value;

            place.WordI++;

            if (this.CRunner.htStreams.Contains(connectionName)) {
                ((IStream)this.CRunner.htStreams[connectionName]).Close();
                // Removing the entry frees the name for a later FileOpen, which rejects names
                // still present.
                this.CRunner.htStreams.Remove(connectionName);
                GC.Collect();

            }

            return new MethodReturn(place);
        }
    }
}
