/*
 * Evaluates two comma-separated numeric arguments inside parentheses and returns the larger one as
 * culture-formatted text.
 */
using System;


namespace Dbasic.KeyWords.CMath
{
    public class CkwMax:CkeyWords
    {
        public CkwMax(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // Steps over the comma that ended the first expression, so the next evaluation starts
            // on the second argument.
            place.WordI += 1;
            Double val1 = rr.vDouble;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            // This step passes the closing parenthesis, leaving place after the whole call.
            place.WordI += 1;
            Double val2 = rr.vDouble;
            return new MethodReturn(place, Math.Max(val1,val2).ToString(Dbasic.CRunner.cul));
        }
    }
}
