/*
 * Turns a script argument into a control name. A word flagged Immediate that is already a key in
 * htControls is returned as written. Anything else is evaluated as a string and passed through
 * FixRuntimeControlName with the module of the current place.
 */
using System;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords.AddObjects {
    public class CkwFixRuntimeControlsName : CkeyWords {
        public CkwFixRuntimeControlsName(CRunner CRunner)
            : base(CRunner) {

        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            Word word = this.CRunner.nextWord(true, ref place);

            // if immediate object than return object name without fixing.
            if ((word.KeyWord & CConstants.Immediate) == CConstants.Immediate && this.CRunner.htControls.Contains(word.Value.ToLower(Dbasic.CRunner.cul))) {
                // The lookup lowercases the word, but the name returned keeps its original casing.
                return new MethodReturn(place, word.Value, 0);
            }

            // Steps back one word so RunCode begins on the word just read.
            place.WordI--;

            RunReturn rt = this.CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;

            return new MethodReturn(place, CRunner.FixRuntimeControlName(rt.vString, CRunner.GetModuleName(ref place)), 0);

        }

    }
}
