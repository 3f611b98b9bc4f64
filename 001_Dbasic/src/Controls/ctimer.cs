/*
 * Gives scripts non-visual timers. addTimer and ShortAdd create a CEnhancedTimer and register it
 * in htControls under its lowercased name, without any parent control. Each new timer starts
 * disabled and gets Tick only when a sub named name_tick exists. Tick then runs that sub with the
 * timer name as its argument. A script starts the timer by setting enabled to true through
 * Property.
 */
using System;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public class CTimer : CControls
	{
		public CTimer(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Unlike the text box, this always expects a dot followed by a property name. Unknown
		/// names return place unchanged.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedTimer tmr = (CEnhancedTimer)((WrapControl)CRunner.htControls[name]).control;
			place.WordI++;
			string prop = CRunner.nextWord(true, ref place).Value;
			if (assign)
				place.WordI++;

			RunReturn rr;
			switch (prop)
			{
				case "enabled":
					if (!assign)
						return new MethodReturn(place, tmr.Enabled.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul), 0);
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					// bool.Parse throws on any text other than true or false.
					tmr.Enabled = bool.Parse(rr.vString);
					return new MethodReturn(place);
				case "interval":
					if (!assign)
						return new MethodReturn(place, tmr.Interval.ToString(Dbasic.CRunner.cul), 0);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					// The value is truncated to int. A Windows Forms Timer rejects values below 1
					// with ArgumentOutOfRangeException.
					tmr.Interval = (int)rr.vDouble;
					return new MethodReturn(place);
				default:
					return new MethodReturn(place);
			}
		}

		/// <summary>
		/// Takes only the timer name, so the interval stays at the Timer default of 100 ms until a
		/// script sets it.
		/// </summary>
		public MethodReturn addTimer(Place place, ref Locals locals)
		{
			place.WordI++;
			CEnhancedTimer tmr;
			string controlName;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			controlName = rr.vString.ToLower(Dbasic.CRunner.cul);
			place.WordI++;

			tmr = new CEnhancedTimer();
			CRunner.htControls.Add(controlName, new WrapControl(tmr, this));
			tmr.name = controlName;
			tmr.Enabled = false;
			AddEvents(tmr);
			return new MethodReturn(place);
		}

		private void AddEvents(CEnhancedTimer tmr)
		{
			if (CRunner.htSubs.ContainsKey(tmr.name + "_tick"))
				tmr.Tick += new EventHandler(Tick);
		}

		private void Tick(object sender, EventArgs e)
		{
			CEnhancedTimer tmr = (CEnhancedTimer)sender;
			Sub sub = CRunner.htSubs[tmr.name + "_tick"];
			string[] args = new string[1];
			args[0] = tmr.name;
			CRunner.StartSub(sub.place, sub.createVarsForEvent(args), sub);
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedTimer tmr = (CEnhancedTimer)sender;
			if (eventName == "tick")
				tmr.Tick += new EventHandler(Tick);
		}

		public override void ShortAdd(string s)
		{
			CEnhancedTimer tmr = new CEnhancedTimer();
			int left, top;
			string interval, controlName, parentName;

			CBuildDesigner.TimerGetProperties(s, out parentName, out controlName, out left, out top, out interval);
			tmr.name = controlName.ToLower(Dbasic.CRunner.cul);
			tmr.Enabled = false;
			// The designer supplies the interval as text. int.Parse throws FormatException when it
			// is not an integer.
			tmr.Interval = int.Parse(interval, Dbasic.CRunner.cul);
			CRunner.htControls.Add(tmr.name, new WrapControl(tmr, this));
			AddEvents(tmr);
		}
	}
}
