/*
 * Deletes a directory named by a string expression, taken relative to b4pDir. An optional second
 * argument after a comma decides whether its contents go too, and it defaults to false.
 */
using System.IO;

namespace Dbasic.KeyWords.CFiles {
    public class CkwDirDel : CkeyWords {
        public CkwDirDel(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string dirName = rt.vString;

            bool recursive = false;

            if (CRunner.nextWord(true, ref place).Value == ",") {
                rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                // bool.Parse accepts only true or false in any letter case, so a value such as 1
                // raises FormatException.
                recursive = bool.Parse(rt.vString);
                place.WordI++;
            }

            Directory.Delete(Path.Combine(CRunner.b4pDir, dirName), recursive);


            return new MethodReturn(place);
        }
    }
}
