/*
 * Represents a designer menu item as a TreeNode that keeps its own name, checked and enabled
 * flags, and writes itself as an addmenuitem(...)@ script line.
 */
using System;
namespace Dbasic.DesignControls 
{
	public class CDesignMenu : System.Windows.Forms.TreeNode
	{
		frmDesign frmDesign;

		bool _checked;
		bool _enabled;
		string _name;


		public CDesignMenu(frmDesign frmDesign)
		{
			this.frmDesign = frmDesign;
		}
		public override string ToString()
		{
			string parentName;
			// A node under another menu item names that item as its parent; any other node,
			// including a top-level one, names the form.
			if (Parent is CDesignMenu)
				parentName = ((CDesignMenu)Parent).myName.ToLower(CRunner.cul); 
			else 
				parentName = frmDesign.name.ToLower(CRunner.cul); 

			string s;
			s =	"addmenuitem("+
				frmDesign.Psik(parentName,true,false)+
				frmDesign.Psik(myName,true,false)+
				frmDesign.Psik(Text,true,true)+
				frmDesign.Psik(myEnabled.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(myChecked.ToString(CRunner.cul),false,false)+
				")@";
			return s;
		}
		public string myName
		{
			get { return _name;}
			set { _name = value;}
		}

		public bool myChecked
		{
			get { return _checked;}
			set { _checked = value;}
		}
		public bool myEnabled
		{
			get { return _enabled;}
			set { _enabled = value;}
		}


	}
}
