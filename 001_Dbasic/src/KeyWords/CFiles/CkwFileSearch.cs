using System;
using System.IO;
using System.Collections;

namespace Dbasic.KeyWords.CFiles {
    /// <summary>
    /// Implements FileSearch: adds matching file paths to a list control and returns their count.
    /// </summary>
    public class CkwFileSearch : CkeyWords {
        public CkwFileSearch (CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt;
            string controlName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);

            // The named control must wrap an ArrayList.
            ArrayList ComboBox = (ArrayList)((WrapControl)CRunner.htControls[controlName]).control;

            place.WordI++;
            rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string vString = rt.vString;

            string[] dirs;

            // An optional second argument is a pattern such as "*.txt".
            if (CRunner.nextWord(true, ref place).Value == ",") {
                rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                place.WordI++;

                dirs = Directory.GetFiles(Path.Combine(CRunner.b4pDir, vString), rt.vString);


            } else {
                dirs = Directory.GetFiles(Path.Combine(CRunner.b4pDir, vString));
            }

            // Items are appended, so earlier search results stay in the list.
            foreach (string dir in dirs) {
                ComboBox.Add(dir);
            }

            return new MethodReturn(place, dirs.Length.ToString(CRunner.cul), 0);
        }
    }
}
