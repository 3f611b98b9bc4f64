/*
 * Evaluates the following condition and returns its negation as lowercase "true" or "false".
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwNot:CkeyWords
    {
        public CkwNot(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // The next word is consumed and its negated Level is kept. When that Level is
            // negative, its absolute value becomes WordI after the condition.
            int intLvl =-CRunner.nextWord(true, ref place).Level;

            Boolean result=!CRunner.Condition(ref place, ref locals);
            if (intLvl > 0)//only straight conditions back!!!
            {
                place.WordI = intLvl;
            }
            return new MethodReturn(place,result.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul));
        }
    }
}
