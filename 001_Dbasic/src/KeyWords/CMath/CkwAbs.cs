/*
 * Two numeric keywords, absolute value and arc cosine. Each evaluates one numeric argument and
 * returns the result as text formatted with CRunner.cul.
 */
using System;
using Dbasic.Other;

namespace Dbasic.KeyWords.CMath
{
    public class CkwAbs : CkeyWords
    {
        public CkwAbs(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Steps onto the argument, then past the word that ends it.
            place.WordI++;
            RunReturn r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            place.WordI++;
            return new MethodReturn(place, Math.Abs(r.vDouble).ToString(CRunner.cul), 0);
        }
    }
    public class CkwACos : CkeyWords
    {
        public CkwACos(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            place.WordI++;
            // For arguments outside -1 to 1, Math.Acos gives NaN, which is returned as text as
            // well.
            return new MethodReturn(place, Math.Acos(r.vDouble).ToString(CRunner.cul), 0);
        }
    }
}
