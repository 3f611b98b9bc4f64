using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// The month grid that CEnhancedDateTime drops down. Rows: the month with "&lt;" and "&gt;" to
	/// page, the day names, six weeks, and todayString with today's date. Clicking a day (or the
	/// today row) sets Value, hides the grid and raises CloseUp.
	/// </summary>
	public class DayPickerPopup : Control {
		/// <summary>The first day of the week, 0 for Sunday to 6 for Saturday.</summary>
		public int firstDay = 0;
		/// <summary>The day names from Sunday, each taking a seventh of the string.</summary>
		public string dow = "SMTWTFS";
		public string todayString = "Today:";

		public event EventHandler ValueChanged;
		public event EventHandler CloseUp;

		private DateTime m_value = DateTime.Today;
		private DateTime m_month;
		private int m_cellWidth = (int)(24 * CRunner.scaleX);
		private int m_cellHeight = (int)(16 * CRunner.scaleY);

		public DayPickerPopup() {
			Visible = false;
			Size = new Size(m_cellWidth * 7 + 1, m_cellHeight * 9 + 1);
		}

		public DateTime Value {
			get { return m_value; }
			set {
				if (value == m_value)
					return;
				m_value = value;
				Invalidate();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Shows the grid at (x, y) on the month of Value, in the given colours, or hides it.
		/// </summary>
		public void Display(bool visible, int x, int y, Color back, Color fore) {
			if (visible) {
				m_month = new DateTime(m_value.Year, m_value.Month, 1);
				Location = new Point(x, y);
				BackColor = back;
				ForeColor = fore;
				BringToFront();
			}
			Visible = visible;
		}

		// The first date shown in the grid: the firstDay on or before the 1st of the month.
		private DateTime GridStart() {
			return m_month.AddDays(-(((int)m_month.DayOfWeek - firstDay + 7) % 7));
		}

		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			Brush fore = new SolidBrush(ForeColor);
			StringFormat center = new StringFormat();
			center.Alignment = StringAlignment.Center;
			center.LineAlignment = StringAlignment.Center;

			g.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
			g.DrawRectangle(new Pen(SystemColors.WindowFrame), 0, 0, Width - 1, Height - 1);
			g.DrawString("<", Font, fore, new Rectangle(0, 0, m_cellWidth, m_cellHeight), center);
			g.DrawString(m_month.ToString("MMMM yyyy", CRunner.cul), Font, fore, new Rectangle(m_cellWidth, 0, m_cellWidth * 5, m_cellHeight), center);
			g.DrawString(">", Font, fore, new Rectangle(m_cellWidth * 6, 0, m_cellWidth, m_cellHeight), center);

			int n = dow.Length / 7;
			DateTime day = GridStart();
			for (int i = 0; i < 7; i++)
				g.DrawString(dow.Substring(((firstDay + i) % 7) * n, n), Font, fore, new Rectangle(i * m_cellWidth, m_cellHeight, m_cellWidth, m_cellHeight), center);
			for (int i = 0; i < 42; i++, day = day.AddDays(1)) {
				Rectangle cell = new Rectangle((i % 7) * m_cellWidth, (i / 7 + 2) * m_cellHeight, m_cellWidth, m_cellHeight);
				Brush text = day.Month == m_month.Month ? fore : SystemBrushes.GrayText;
				if (day == m_value.Date) {
					g.FillRectangle(SystemBrushes.Highlight, cell);
					text = SystemBrushes.HighlightText;
				}
				g.DrawString(day.Day.ToString(CRunner.cul), Font, text, cell, center);
			}
			g.DrawString(todayString + " " + DateTime.Today.ToString("d", CRunner.cul), Font, fore, new Rectangle(0, m_cellHeight * 8, Width, m_cellHeight), center);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			int row = e.Y / m_cellHeight;
			int col = Math.Min(e.X / m_cellWidth, 6);
			if (row == 0) {
				// "<" and ">" page a month back or forward; the title itself does nothing.
				if (col == 0)
					m_month = m_month.AddMonths(-1);
				else if (col == 6)
					m_month = m_month.AddMonths(1);
				Invalidate();
				return;
			}
			if (row == 1)
				return;
			Value = row >= 8 ? DateTime.Today : GridStart().AddDays((row - 2) * 7 + col);
			Visible = false;
			if (CloseUp != null)
				CloseUp(this, EventArgs.Empty);
		}
	}
}
