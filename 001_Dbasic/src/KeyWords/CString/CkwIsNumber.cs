/*
 * Reports, as lowercase "true" or "false", whether a string argument parses as a double under the
 * runner's culture.
 */
using System;


namespace Dbasic.KeyWords.CString
{
    public class CkwIsNumber:CkeyWords
    {
        public CkwIsNumber(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            Boolean isNumber;
            // Any exception from Parse counts as "not a number", and the parsed value is
            // discarded. The default float style accepts surrounding spaces and exponents such as
            // "1e3".
            try
            {
                Double.Parse(rr.vString, Dbasic.CRunner.cul);
                isNumber = true;
            }
            catch
            {
                isNumber = false;
            }
            return new MethodReturn(place, isNumber.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul));
        }
    }
}
