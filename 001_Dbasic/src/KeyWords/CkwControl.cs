/*
 * Sends an access of a named control to that control's own handler. It evaluates the name,
 * resolves it against the current page, fetches the control's CControls handler from htControls,
 * and returns whatever its Run produces. It also decides whether the access is a reference by
 * inspecting the word two positions before the name.
 */
using System;

namespace Dbasic.KeyWords
{
    public class CkwControl : CkeyWords
    {
        public CkwControl(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            int startWordI = place.WordI;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;

            Dbasic.Controls.CControls cControl;
            string name = Dbasic.CRunner.FixRuntimeControlName(rr1.vString.ToLower(CRunner.cul), CRunner.lines[place.LineI].page.nameToLower);
            cControl = ((WrapControl)CRunner.htControls[name]).cControl;
            // When a comma follows the name, two words are skipped before Run receives the place.
            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                place.WordI += 2;
            }
            bool reference;
            Word w;
            // A name starting at word 1 is treated as a reference. Otherwise the word two
            // positions earlier decides: ByRef, then or else make it a reference, for example a
            // control call directly after then, while any other word does not.
            if (startWordI == 1)
            {
                reference = true;
            }
            else
            {
                w = CRunner.GetWord(place.LineI, startWordI - 2);
                if ((w.KeyWord == (int)CwKeyWords.ByRef) || (w.Value == "then") || (w.Value == "else"))
                {
                    reference = true;
                }
                else
                {
                    reference = false;
                }
            }

            return cControl.Run(name, place, reference, ref locals);
        }
    }
}
