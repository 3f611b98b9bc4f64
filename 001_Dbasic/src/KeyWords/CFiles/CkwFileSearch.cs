/*
 * Fills a list control with the full paths of the files in a folder relative to b4pDir, and
 * returns how many were found. A search pattern may follow after a comma.
 */
using System;
using System.IO;
using System.Collections;

namespace Dbasic.KeyWords.CFiles {
    public class CkwFileSearch : CkeyWords {
        public CkwFileSearch (CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt;
            string controlName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);

            // The named control must wrap an ArrayList, and its name is looked up in lowercase.
            ArrayList list = (ArrayList)((WrapControl)CRunner.htControls[controlName]).control;

            place.WordI++;
            rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            string dirName = rt.vString;

            string[] files;

            if (CRunner.nextWord(true, ref place).Value == ",") {
                rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                place.WordI++;

                // The pattern applies to that folder only; subfolders are not searched.
                files = Directory.GetFiles(Path.Combine(CRunner.b4pDir, dirName), rt.vString);


            } else {
                files = Directory.GetFiles(Path.Combine(CRunner.b4pDir, dirName));
            }

            // Paths are appended after any existing items, so the returned count covers only this
            // call.
            foreach (string file in files) {
                list.Add(file);
            }

            return new MethodReturn(place, files.Length.ToString(CRunner.cul), 0);
        }
    }
}
