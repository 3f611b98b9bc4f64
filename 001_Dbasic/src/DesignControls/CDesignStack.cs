/*
 * Defines the Stack design control as a CDesignSimple created with the name "Stack", and hides
 * FromString with a version that passes that name on.
 */
using System.Collections.Generic;
using System.Windows.Forms;



namespace Dbasic.DesignControls
{
    class CDesignStack : CDesignSimple
    {
        public CDesignStack(frmDesign frmDesign) : base(frmDesign, "Stack") { }

        public static new void FromString(frmDesign frmDesign, string s)
        {

            CDesignSimple.FromString(frmDesign, s, "Stack");

        }
    }
}
