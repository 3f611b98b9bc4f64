/*
 * Rounds one numeric argument to an optional number of decimals, which defaults to 0, and returns
 * the culture-formatted result.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwRound:CkeyWords
    {
        public CkwRound(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            Double val = rr.vDouble;
            Int32 decimals = 0;
            // The comma is only peeked at here. The next line steps past it before the decimals
            // expression is read.
            if (CRunner.nextWord(false, ref place).Value == ",")
            {
                place.WordI += 1;//ignore ","
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                // The cast truncates toward zero, so a decimals value of 2.7 rounds to 2 places.
                decimals = (Int32)rr.vDouble;
            }
            place.WordI += 1;//")"
            // Math.Round on a double rounds ties to even, so 2.5 gives "2" and 3.5 gives "4".
            return new MethodReturn(place, Math.Round(val, decimals).ToString(Dbasic.CRunner.cul));
        }
    }
}
