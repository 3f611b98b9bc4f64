/*
 * Binds a control event to a sub at run time. It evaluates the control name, reads the event word
 * literally, evaluates the sub name, and resolves both names against the current line's page. The
 * sub is then stored in the runner's htSubs under the lowercase key control_event. When that key
 * is new, the control's wrapper is also asked to hook the event; when the key already exists, only
 * the stored sub is replaced and no further hook is added.
 */
using System;

namespace Dbasic.KeyWords
{
    public class CkwAddEvent : CkeyWords
    {
        public CkwAddEvent(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            string page = CRunner.lines[place.LineI].page.nameToLower;
            string controlName = Dbasic.CRunner.FixRuntimeControlName(rr1.vString.ToLower(CRunner.cul), page);
            place = rr1.place;
            place.WordI++;

            // The event name is a literal word rather than an evaluated expression, so it cannot
            // come from a variable.
            string eventName = Dbasic.CRunner.UnfixModuleNames(CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul));
            place.WordI++;

            rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            string subName = Dbasic.CRunner.FixRuntimeControlName(rr1.vString.ToLower(CRunner.cul), page);
            place.WordI++;


            // The key joins the fixed control name and the event with an underscore, so control
            // btn1 and event click give btn1_click.
            if (CRunner.htSubs.ContainsKey(controlName + "_" + eventName))
            {
                CRunner.htSubs[controlName + "_" + eventName] = CRunner.htSubs[subName];
            }
            else
            {
                CRunner.htSubs.Add(controlName + "_" + eventName, CRunner.htSubs[subName]);
                ((WrapControl)CRunner.htControls[controlName]).cControl.AddRunTimeEvent(((WrapControl)CRunner.htControls[controlName]).control, eventName);

            }
            
            return new MethodReturn(place);
        }

    }
}
