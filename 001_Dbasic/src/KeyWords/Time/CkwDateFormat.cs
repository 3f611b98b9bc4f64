/*
 * Evaluates one string argument and stores it as the shared static dateFormat that the date
 * formatting and parsing keywords use from then on.
 */
using System;

namespace Dbasic.KeyWords.Time
{
    public class CkwDateFormat : CkeyWords
    {
        public CkwDateFormat(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI++;

            // The pattern is lowercased and then every m becomes M, so "DD/mm/YYYY" becomes
            // dd/MM/yyyy; as a result, m always means month and never minutes.
            Dbasic.CRunner.dateFormat = rr.vString.ToLower(CRunner.cul).Replace("m", "M");
            return new MethodReturn(place);
        }
    }
}
