/*
 * Puts a Hashtable object on the designer by reusing CDesignSimple, passing the type name
 * "Hashtable" to both its constructor and its parser.
 */
using System.Collections;
using System.Windows.Forms;


namespace Dbasic.DesignControls
{
	internal class CDesignHashtable: CDesignSimple
	{
		public CDesignHashtable(frmDesign frmDesign): base (frmDesign, "Hashtable")
		{
					
		}

		public static void FromString (frmDesign frmDesign, string s)
		{
			CDesignSimple.FromString (frmDesign, s, "Hashtable");
		}

	}
}
