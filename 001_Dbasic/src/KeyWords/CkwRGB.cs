/*
 * Combines three comma-separated numeric arguments, for red, green and blue, into a color and
 * returns its ARGB value as an integer in text.
 */
using System;
using System.Drawing;

namespace Dbasic.KeyWords
{
    public class CkwRGB:CkeyWords
    {
        public CkwRGB(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;//open parantecies
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;//,
            // Each channel is truncated by the cast. Color.FromArgb throws for values outside 0 to
            // 255.
            Int32 intRed = (Int32)rr.vDouble;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;//,
            Int32 intGreen = (Int32)rr.vDouble;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI += 1;//,
            Int32 intBlue = (Int32)rr.vDouble;
                       

            // Alpha is 255, so red 255, green 0 and blue 0 give 0xFFFF0000, which prints as
            // "-65536".
            return new MethodReturn(place, Color.FromArgb(intRed, intGreen, intBlue).ToArgb().ToString(Dbasic.CRunner.cul));
        }
    }
}
