/*
 * Reads the control name stored in the local sender and uses it as a key into CRunner.htControls.
 * When the name is followed by ".", the call is forwarded to that control's cControl.Run.
 * Otherwise the name is returned, in full or short form depending on fullName.
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwSender:CkeyWords
    {
        public CkwSender(CRunner CRunner)
            : base(CRunner)
        { }
        public MethodReturn MethodHelper(Place place, ref Locals locals, Boolean fullName)
        {
            String sender = locals.Reg["sender"].ToStringValue();

            if (CRunner.CheckNextWord(place)&& CRunner.nextWord(false, ref place).Value == ".")
            {
                Dbasic.Controls.CControls ccontrol = ((WrapControl)(CRunner.htControls[sender])).cControl;
                Boolean fWord;
                // fWord tells Run whether the sender expression begins a statement. That is the
                // case at word 0 or right after for, then or else.
                if (place.WordI == 0)
                    fWord = true;
                else
                {
                    String previousWord = CRunner.GetWord(place.LineI, place.WordI - 1).Value;
                    if (previousWord == "for" || previousWord == "then" || previousWord == "else")
                        fWord = true;
                    else
                        fWord = false;
                }
                return ccontrol.Run(sender, place, fWord, ref locals);

            }
            else
                if(fullName)
                    return new MethodReturn(place, Dbasic.CRunner.ReturnFullName(sender));
                else
                    return new MethodReturn(place, Dbasic.CRunner.UnfixModuleNames(sender));
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return MethodHelper(place, ref locals, false);
        }
    }
}
