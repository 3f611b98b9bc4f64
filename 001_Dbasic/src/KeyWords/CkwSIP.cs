/*
 * Enables CRunner.inputPanel when its string argument is "true" in any letter case, and disables
 * it for every other value.
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwSIP : CkeyWords
    {
        public CkwSIP(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            // So "TRUE" enables the panel, while "1" or "yes" disable it.
            if (rr.vString.ToLower(Dbasic.CRunner.cul) == "true")
            {
                CRunner.inputPanel.Enabled = true;
            }
            else
            {
                CRunner.inputPanel.Enabled = false;
            }
            return new MethodReturn(place);
        }
    }
}
