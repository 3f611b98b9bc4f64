namespace Dbasic.Controls {
	public class CLabel : CControls {
		public CLabel(CRunner CRunner) : base(CRunner) { }
		protected override MethodReturn Property(string name, Place place, bool reference, ref Locals locals) { throw new System.NotImplementedException(); }
		public override void AddRunTimeEvent(object o, string s) { }
		public override void ShortAdd(string s) { }
	}
}
