/*
 * Reads one literal integer option and puts the matching runner object into returnObject: 1 the
 * runner itself, 2 htControls, 3 globals, 4 b4pDir, 5 mainForm, 6 lastException. No value is
 * returned.
 */
namespace Dbasic.KeyWords
{
    public class CkwB4PObject : CkeyWords
    {
        public CkwB4PObject(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            // The option must be a literal number word rather than an expression; int.Parse throws
            // on any other text.
            int opt = int.Parse(CRunner.nextWord(true, ref place).Value, CRunner.cul);
            place.WordI++;
            // Any number without a case leaves returnObject as it was.
            switch (opt)
            {
                case 1:
                    CRunner.returnObject = CRunner;
                    break;

                case 2:
                    CRunner.returnObject = CRunner.htControls;
                    break;

                case 3:
                    CRunner.returnObject = CRunner.globals;
                    break;

                case 4:
                    CRunner.returnObject = CRunner.b4pDir;
                    break;

                case 5:
                    CRunner.returnObject = CRunner.mainForm;
                    break;

                case 6:
                    CRunner.returnObject = CRunner.lastException;
                    break;
            }
            return new MethodReturn(place);
        }
    }
}
