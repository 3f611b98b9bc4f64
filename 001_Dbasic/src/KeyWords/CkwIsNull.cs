/*
 * Evaluates one argument and returns lowercase "true" when CRunner.returnObject is null
 * afterwards, otherwise "false".
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwIsNull:CkeyWords
    {
        public CkwIsNull(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            // Only the new position is kept. The null test reads CRunner.returnObject as this call
            // leaves it.
            place = this.CRunner.RunCode(place, true, true, ref locals).place;
            place.WordI += 1;
            return new MethodReturn(place,(CRunner.returnObject == null).ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul));

        }
    }
}
