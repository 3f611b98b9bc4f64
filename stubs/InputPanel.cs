// Stand-in for Microsoft.WindowsCE.Forms (a Compact Framework library that cannot be had off the
// device): the soft input panel of a Pocket PC. Only what the program calls is here; every instance
// is the one soft keyboard of the device, so all share one Enabled state and all raise EnabledChanged.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		static bool enabled;
		static readonly List<InputPanel> panels = new List<InputPanel>();
		public event EventHandler EnabledChanged;

		public InputPanel() { panels.Add(this); }

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value) return;
				enabled = value;
				foreach (InputPanel p in panels.ToArray())
					if (p.EnabledChanged != null) p.EnabledChanged(p, EventArgs.Empty);
			}
		}

		/// <summary>The panel sits at the bottom of the 240x320 screen, 80 pixels high.</summary>
		public Rectangle Bounds { get { return new Rectangle(0, 240, 240, 80); } }
	}
}
