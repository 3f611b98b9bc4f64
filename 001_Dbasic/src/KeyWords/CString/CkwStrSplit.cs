using System;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrSplit : CkeyWords
    {
        public CkwStrSplit(CRunner CRunner)
            : base(CRunner)
        { }
        /// <summary>
        /// StrSplit(text, separators) splits text at each of the separator characters.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String s = rr.vString;
            place.WordI += 1;
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String separators = rr.vString;
            place.WordI += 1;
            // The parts are passed through returnObject, for "a() = StrSplit(...)".
            this.CRunner.returnObject = s.Split(separators.ToCharArray());
            return new MethodReturn(place, "", 0);
        }
    }
}
