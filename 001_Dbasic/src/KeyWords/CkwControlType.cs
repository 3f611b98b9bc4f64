/*
 * Returns a type name for a named control. It evaluates the name, resolves it on the current page,
 * and reads the wrapper from htControls. A wrapped plain object reports its inner object's full
 * .NET type name, or "Uninitialized object" when the inner object is null. Other controls report
 * their own full type name, shortened when it contains Enhanced.
 */
using System;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
    public class CkwControlType : CkeyWords
    {
        public CkwControlType(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;

            place.WordI++;
            string page = CRunner.lines[place.LineI].page.nameToLower;
            string name = Dbasic.CRunner.FixRuntimeControlName(rr1.vString.ToLower(CRunner.cul), page);

            // Hashtable returns null for an unknown name, so the cast succeeds and the later
            // wc.control access throws.
            WrapControl wc = (WrapControl)CRunner.htControls[name];
            string controlType = null;

            if(wc.control is Dbasic.Other.SWrapObject)
            {
                if(((Dbasic.Other.SWrapObject)wc.control).Object == null)
                {
                    controlType = "Uninitialized object";
                }
                else
                {
                    controlType = ((Dbasic.Other.SWrapObject)wc.control).Object.GetType().ToString();                        
                }
            }
            else
            {
                controlType = wc.control.GetType().ToString();
                // The search for Enhanced begins at index 10, so an occurrence in the first ten
                // characters is not found; the text after the eight-letter word is kept, so a name
                // ending in EnhancedCombo gives Combo.
                int i = controlType.IndexOf("Enhanced", 10);

                if (i > -1)
                {
                    controlType = controlType.Substring(i + 8);
                    // Three suffixes are renamed to their script names: Combo becomes ComboBox,
                    // DateTime becomes Calendar and Menu becomes MenuItem. Any other suffix is
                    // returned unchanged.
                    if (controlType == "Combo")
                    {
                        controlType = "ComboBox";
                    }
                    else if (controlType == "DateTime")
                    {
                        controlType = "Calendar";
                    }
                    else if (controlType == "Menu")
                    {
                        controlType = "MenuItem";
                    }
                }
            }

            return new MethodReturn(place, controlType, 0);
        }
    }
}
