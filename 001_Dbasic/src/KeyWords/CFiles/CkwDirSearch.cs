/*
 * Fills a list control with the full paths of a folder's subdirectories, relative to b4pDir, and
 * returns how many were found. A search pattern may follow after a comma.
 */
using System;
using System.IO;
using System.Collections;

namespace Dbasic.KeyWords.CFiles {
    public class CkwDirSearch : CkeyWords {
        public CkwDirSearch (CRunner CRunner)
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

            string[] dirs;

            if (CRunner.nextWord(true, ref place).Value == ",") {
                rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                place.WordI++;

                // The pattern is matched against names in that folder only; deeper levels are not
                // searched.
                dirs = Directory.GetDirectories(Path.Combine(CRunner.b4pDir, dirName), rt.vString);

            } else {
                dirs = Directory.GetDirectories(Path.Combine(CRunner.b4pDir, dirName));
            }

            // Paths are appended after the items the list already holds, so the returned count
            // covers only this call.
            foreach (string dir in dirs) {
                list.Add(dir);
            }


            return new MethodReturn(place, dirs.Length.ToString(CRunner.cul), 0);
        }
    }
}
