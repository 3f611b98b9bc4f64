/*
 * Copies a range of elements between two arrays. It evaluates five comma-separated arguments in
 * script order: source array, source index, length, target array and target index, then passes
 * them to Array.Copy in that method's order. Each array is read from the runner's returnObject
 * right after its argument is evaluated, so that evaluation must leave the array there.
 */
using System;

namespace Dbasic.KeyWords
{
    public class CkwArrayCopy : CkeyWords
    {
        public CkwArrayCopy(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            Array source = (Array)CRunner.returnObject;

            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int sourceIndex = (int)rr1.vDouble;

            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int len = (int)rr1.vDouble;

            place.WordI++;

            rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            Array target = (Array)CRunner.returnObject;

            place.WordI++;

            rr1 = CRunner.RunCode(place, false, true, ref locals);
            place = rr1.place;
            int targetIndex = (int)rr1.vDouble;

            place.WordI++;

            // Array.Copy throws when either range runs past its array's end or an index or length
            // is negative; for example, a source index of 2 with length 3 copies elements 2, 3 and
            // 4.
            Array.Copy(source, sourceIndex, target, targetIndex, len);

            return new MethodReturn(place);
        }
    }
}
