using System;

namespace SampleLib
{
	/// <summary>
	/// A component for the tests: a program makes it with New1/New2, calls its methods, reads its
	/// property and field, and handles its Done event (raised with the sender the runner reads:
	/// the object and the event's name).
	/// </summary>
	public class Calculator
	{
		public int Total;
		public event EventHandler Done;

		public Calculator() { }
		public Calculator(int start) { Total = start; }

		public string Name { get; set; }

		public int Add(int a, int b)
		{
			Total = a + b;
			return Total;
		}

		public void Finish()
		{
			if (Done != null)
				Done(new object[] { this, "Done" }, EventArgs.Empty);
		}
	}
}
