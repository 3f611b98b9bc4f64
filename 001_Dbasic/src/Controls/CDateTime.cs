/*
 * Interprets script access to date-time picker controls. Property finds the picker in
 * CRunner.htControls by name and handles its own picker properties first, then the shared ones,
 * moving the Place cursor the same way the other control handlers do. ShortAdd rebuilds a picker
 * from a designer entry and registers it. The event handlers run script subs named after the
 * control when the picker drops down, closes or changes value.
 */
using System;
using Dbasic.Other;
using Dbasic.EnhancedControls;
using System.Windows.Forms;
using System.Drawing;
using Dbasic.DesignControls;

namespace Dbasic.Controls
{
	public class CDateTime : CControls
    {
		public CDateTime(CRunner CRunner) : base(CRunner)
		{
        }
        /// <summary>
        /// Reads or writes one picker property. After the switch, shared properties apply only to
        /// names other than "text", so "text" and unknown names return the cursor with no value.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedDateTime dt = (CEnhancedDateTime)((WrapControl)CRunner.htControls[name]).control;
			place.WordI += 1;
			string prop = CRunner.nextWord(true, ref place).Value;
			if (assign)
				place.WordI += 1;
			RunReturn res;
			switch (prop)
			{
				case "format":
					if (assign)
					{
						res = CRunner.RunCode(place, true, true, ref locals);
						place = res.place;
						dt.dateFormat = res.vString;
						// Refresh redraws the control so the new format string shows at once.
						dt.Refresh();
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dt.dateFormat, 0);
				case "value":
					if (assign)
					{
						res = CRunner.RunCode(place, false, true, ref locals);
						place = res.place;
						// The value is exchanged as a count of DateTime ticks (100-nanosecond
						// units since 1 January 0001). The evaluated number is truncated to a long
						// before the DateTime is built, and reading returns Ticks as text.
						dt.Value = new DateTime((long)res.vDouble);
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dt.Value.Ticks.ToString(), 0);
				case "firstday":
					if (assign)
					{
						res = CRunner.RunCode(place, false, true, ref locals);
						place = res.place;
						// Script code counts the first day from 1, while m_dayPicker.firstDay
						// counts from 0: assigning 1 stores 0, and reading 0 back yields 1.
						dt.m_dayPicker.firstDay = (int)res.vDouble - 1;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, (dt.m_dayPicker.firstDay + 1).ToString(), 0);
				case "daysstring":
					if (assign)
					{
						res = CRunner.RunCode(place, true, true, ref locals);
						place = res.place;
						dt.m_dayPicker.dow = res.vString;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dt.m_dayPicker.dow, 0);
				case "todaystring":
					if (assign)
					{
						res = CRunner.RunCode(place, true, true, ref locals);
						place = res.place;
						dt.m_dayPicker.todayString = res.vString;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, dt.m_dayPicker.todayString, 0);
			}

			// Shared properties are checked only after the picker's own names, and "text" is never
			// passed on to them.
			if (prop != "text")
			{
				if (CRunner.htSharedProperties.Contains(prop))
					return CRunner.SharedProperties(dt, prop, ref place, assign, ref locals);

			}
			return new MethodReturn(place);
		}

		/// <summary>
		/// Hooks only events whose sub exists at creation: the name plus "_dropdown", "_close"
		/// (attached to CloseUp) or "_valuechanged".
		/// </summary>
		private void AddEvents(CEnhancedDateTime cln)
		{
			if (CRunner.htSubs.ContainsKey(cln.name + "_dropdown"))
				cln.DropDown += new EventHandler(DropDown);
			if (CRunner.htSubs.ContainsKey(cln.name + "_close"))
				cln.CloseUp += new EventHandler(_Close);
			if (CRunner.htSubs.ContainsKey(cln.name + "_valuechanged"))
				cln.ValueChanged += new EventHandler(ValueChanged);
		}

		/// <summary>
		/// Attaches one handler later by event name; other names are ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string name)
		{
			CEnhancedDateTime cln = (CEnhancedDateTime)sender;
			switch (name)
			{
				case "dropdown":
					cln.DropDown += new EventHandler(DropDown);
					break;
				case "close":
					cln.CloseUp += new EventHandler(_Close);
					break;
				case "valuechanged":
					cln.ValueChanged += new EventHandler(ValueChanged);
					break;
			}
		}

		private void DropDown(object sender, EventArgs e)
		{
			CEnhancedDateTime dt = (CEnhancedDateTime)sender;
			Sub foundSub = CRunner.htSubs[dt.name + "_dropdown"];
			// Each picker event passes only the control name to its sub.
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { dt.name }), foundSub);
		}

		private void _Close(object sender, EventArgs e)
		{
			CEnhancedDateTime dt = (CEnhancedDateTime)sender;
			Sub foundSub = CRunner.htSubs[dt.name + "_close"];
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { dt.name }), foundSub);
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			CEnhancedDateTime dt = (CEnhancedDateTime)sender;
			Sub foundSub = CRunner.htSubs[dt.name + "_valuechanged"];
			CRunner.StartSub(foundSub.place, foundSub.createVarsForEvent(new string[] { dt.name }), foundSub);
		}


		#region ShortAdd

        /// <summary>
        /// Builds a picker from one serialized designer entry and applies the stored format,
        /// colours, state and font size; the value always starts at today's date.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedDateTime dt = new CEnhancedDateTime();

            // get the properties
            string parentName, name;
            int left, top, width, height;
            Color backColor, foreColor;
            bool enabled, visible;
            string dateFormat;
            float FontSize;

            CBuildDesigner.DateTimeGetProperties(s, out parentName, out name, out left, out top, out width, out height, out dateFormat, out backColor, out foreColor, out enabled, out visible, out FontSize);
            dt.name = name.ToLower(CRunner.cul);
            dt.Left = left;
            dt.Top = top;
            dt.Width = width;
            dt.Height = height;
            dt.BackColor = backColor;
            dt.ForeColor = foreColor;
            dt.Value = DateTime.Today;
            dt.dateFormat = dateFormat;
            dt.Enabled = enabled;
            dt.Visible = visible;
            dt.Font = new Font(dt.Font.Name, FontSize, dt.Font.Style);
            // Registered under the lower-cased name before the parent lookup; the parent must
            // already be in htControls.
            CRunner.htControls.Add(dt.name, new WrapControl(dt, this));

            // set the parent
            Control cont = (Control)((WrapControl)CRunner.htControls[parentName]).control;
            cont.Controls.Add(dt);
            AddEvents(dt);
        }
		#endregion

    }

}
