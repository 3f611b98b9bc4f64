/*
 * Delegates to a private CkwSender with fullName set to true, so a plain sender yields its name
 * from ReturnFullName.
 */
namespace Dbasic.KeyWords
{
    public class CkwSenderFullName : CkeyWords
    {
        private CkwSender CkwSender;
        public CkwSenderFullName(CRunner CRunner)
            : base(CRunner)
        { CkwSender = new CkwSender(CRunner); }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return CkwSender.MethodHelper(place, ref locals, true);
        }
    }
}
