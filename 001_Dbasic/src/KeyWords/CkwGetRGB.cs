/*
 * Splits a color number into its red, green and blue parts and returns them as three strings
 * through returnObject.
 */
using System.Drawing;

namespace Dbasic.KeyWords {
    public class CkwGetRGB : CkeyWords {
        public CkwGetRGB(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = this.CRunner.RunCode(place, false, true, ref locals);
            // FromArgb reads the int as AARRGGBB, so 16744448 gives 255, 128 and 0.
            Color color = Color.FromArgb((int)rt.vDouble);
            place = rt.place;
            place.WordI++;

            this.CRunner.returnObject = new string[] {color.R.ToString(), color.G.ToString(), color.B.ToString()};


            return new MethodReturn(place, "", 0);
        }
    }
}
