/*
 * Builds an array of full control names and hands it back through CRunner.returnObject, while the
 * returned value itself is an empty string. An empty argument lists every entry of htControls.
 * Otherwise the named control is resolved with the current line's page, and its children are
 * listed: a Control's Controls or a Menu's MenuItems. Only children that implement
 * IEnhancedControl are included.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Dbasic.KeyWords {
    public class CkwGetControls : CkeyWords {
        public CkwGetControls(CRunner CRunner)
            : base(CRunner) {
        }

        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            string[] controlsName = null;

            string page = this.CRunner.lines[place.LineI].page.nameToLower;

            if (rt.vString == "") {
                controlsName = new string[this.CRunner.htControls.Count];
                int index = 0;
                // Hashtable enumeration order is unspecified, so the names come in no fixed order.
                foreach (DictionaryEntry wCE in this.CRunner.htControls) {
                    controlsName[index++] = CRunner.ReturnFullName(wCE.Key.ToString());
                }
            } else {
                WrapControl wCont = (WrapControl)CRunner.htControls[CRunner.FixRuntimeControlName(rt.vString.ToLower(CRunner.cul), page)];

                if (wCont.control is Control) {
                    Control frmTemp = (Control)wCont.control;
                    // The array is sized to all children, and skipped children that are not
                    // IEnhancedControl leave null slots at the end.
                    controlsName = new string[frmTemp.Controls.Count];
                    int index = 0;

                    foreach (Control O in frmTemp.Controls) {
                        if (O is IEnhancedControl) {
                            controlsName[index++] = CRunner.ReturnFullName(((IEnhancedControl)O).propName);
                        }
                    }

                } else if (wCont.control is Menu) {
                    Menu mnu = (Menu)wCont.control;
                    controlsName = new string[mnu.MenuItems.Count];
                    int index = 0;

                    foreach (object O in mnu.MenuItems) {
                        if (O is IEnhancedControl) {
                            controlsName[index++] = CRunner.ReturnFullName(((IEnhancedControl)O).propName);
                        }
                    }
                }


            }

            this.CRunner.returnObject = controlsName;

            return new MethodReturn(place, "", 0);
        }
    }
}
