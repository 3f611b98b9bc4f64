/*
 * Stores a named label's place in locals.errorLabel as the target for error handling. The target
 * is kept in locals rather than on CRunner.
 */
namespace Dbasic.KeyWords {
    public class CkwErrorLabel : CkeyWords {
        public CkwErrorLabel(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            string label = this.CRunner.nextWord(true, ref place).Value;

            locals.errorLabel = (Place) this.CRunner.htLabels[label];

            place.WordI++;

            return new MethodReturn(place);
        }

    }
}
