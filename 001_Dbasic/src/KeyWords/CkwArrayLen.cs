/*
 * Returns the length of one dimension of an array read from the runner's returnObject; an optional
 * second argument gives the dimension, counted from 1 and defaulting to 1.
 */
using System;

namespace Dbasic.KeyWords
{
    public class CkwArrayLen : CkeyWords
    {
        public CkwArrayLen(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            Array array = (Array)CRunner.returnObject;

            int dimension = 1;
            Word w = CRunner.nextWord(false, ref place);
            if (w.Value == ",")
            {
                place.WordI++;
                rr1 = CRunner.RunCode(place, false, true, ref locals);
                place = rr1.place;
                dimension = (int)rr1.vDouble;
            }

            place.WordI++;

            // The script dimension counts from 1 while GetLength counts from 0, so dimension 2
            // reads GetLength(1); a dimension outside the array's rank makes GetLength throw.
            return new MethodReturn(place, array.GetLength(dimension - 1).ToString(CRunner.cul), 0);
        }
    }
}
