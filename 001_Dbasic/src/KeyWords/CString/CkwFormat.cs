/*
 * Formats a number with a .NET format string, given as the second argument and lowered first.
 */
using System;

namespace Dbasic.KeyWords.CString {
    public class CkwFormat : CkeyWords {
        public CkwFormat(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, false, true, ref locals);
            place = rt.place;
            double d = rt.vDouble;
            place.WordI++;

            rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;

            string format = rt.vString.ToLower(CRunner.cul);
            place.WordI++;

            // Formats starting with d are valid only for integer types, so the value is cut to int
            // first. For example, 3.7 with d3 gives 003, while f2 gives 3.70.
            if (format[0] == 'd') {

                return new MethodReturn(place, ((int)d).ToString(format, CRunner.cul), 0);

            } else {
                return new MethodReturn(place, d.ToString(format, CRunner.cul), 0);
            }


        }
    }
}
