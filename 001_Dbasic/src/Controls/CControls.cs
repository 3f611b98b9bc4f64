/*
 * Defines the base for control handlers. A handler holds the runner and answers member calls
 * through Run, which forwards to the subclass's Property. MATH and STRING select numeric or string
 * evaluation.
 */
namespace Dbasic.Controls {
	using System.Windows.Forms;
	using Dbasic;
	public abstract class CControls
	{
		protected const bool MATH=false;
		protected const bool STRING=true;
		protected CRunner CRunner;
		protected abstract MethodReturn Property(string name,Place place,bool assign,ref Locals locals);
		public abstract void AddRunTimeEvent(object sender,string eventName);

		public CControls(){
		}
		public CControls(CRunner CRunner) {
			this.CRunner=CRunner;
		}
		public MethodReturn Run(string name,Place place,bool assign,ref Locals locals) {
			return Property(name,place,assign,ref locals);
		}
		public abstract void ShortAdd(string s);
	}
}
