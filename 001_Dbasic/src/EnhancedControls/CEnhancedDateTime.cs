/*
 * A painted date field whose value lives in a DayPickerPopup. It draws its formatted text and a
 * small arrow into an off-screen bitmap, then copies that bitmap to the screen in a single
 * DrawImage. A mouse press places the popup next to the field and toggles it. Value and Text both
 * read and write the popup's value. The popup's CloseUp and ValueChanged are re-raised as this
 * control's own events, and ValueChanged also triggers a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Dbasic.EnhancedControls
{
	public class CEnhancedDateTime : Control, IEnhancedControl
	{
		public string name;
		public string dateFormat;
		/// <summary>
		/// The three corners of the drop-down triangle, recomputed whenever the bitmap is rebuilt.
		/// </summary>
		private Point[] m_arrowPoints = new Point[3];

		/// <summary>
		/// Stays null until the first paint. It is always replaced together with m_graphics, which
		/// draws into it.
		/// </summary>
		private Bitmap m_bmp = null;
		private Graphics m_graphics;
		private SolidBrush m_brushFore;
		private SolidBrush m_brushDisabled;
		private SolidBrush m_brushFrame;
		private Pen m_penFrame;
		private DateTimePickerFormat m_format;

		/// <summary>
		/// Added to the top-level control lazily, on the first mouse press.
		/// </summary>
		public DayPickerPopup m_dayPicker = new DayPickerPopup();

		public event EventHandler ValueChanged;
		public event EventHandler CloseUp;
		public event EventHandler DropDown;

		public static DateTime MaxDateTime {get{return DateTime.MaxValue;}}
		public static DateTime MinDateTime {get{return DateTime.MinValue;}}

		public CEnhancedDateTime()
		{
			m_dayPicker.CloseUp += new EventHandler(OnDayPickerCloseUp);
			m_dayPicker.ValueChanged += new EventHandler(OnDayPickerValueChanged);
		}

		public DateTimePickerFormat Format
		{
			set 
			{
				m_format = value; 
				Invalidate();
			}
			get { return m_format;}
		}

		public DateTime Value
		{
			get {return m_dayPicker.Value;}
			set {m_dayPicker.Value = value;}
		}

		public override string Text
		{
			get
			{
				string text;
				try
				{
					// Any failure, including a null dateFormat, shows "?????".
					text = Value.ToString(DateFormatPattern, CRunner.cul);
				}
				catch
				{
					text = "?????";
				}
				return text;
			}
			set
			{
				// Parsed with the same format and culture the getter writes with; text that does
				// not match the format throws.
				Value = DateTime.ParseExact(value, DateFormatPattern, CRunner.cul);
			}
		}

		// Lowercasing and then mapping "m" to "M" makes "DD/MM/YYYY" become "dd/MM/yyyy", so the
		// format never yields minutes.
		string DateFormatPattern
		{
			get {return dateFormat.ToLower(CRunner.cul).Replace("m", "M");}
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap(e.Graphics);
			CreateGdiObjects();

			// draw text
			m_graphics.Clear(BackColor);
			Size size = m_graphics.MeasureString(Text, Font).ToSize();
			// The text starts 4 pixels from the left edge and is centred vertically.
			m_graphics.DrawString(Text, Font, Enabled ? m_brushFore : m_brushDisabled, 4, (Height-size.Height)/2);

			m_graphics.FillPolygon(m_brushFrame, m_arrowPoints);
			m_graphics.DrawRectangle(m_penFrame, 0, 0, Width-1, Height-1);
			e.Graphics.DrawImage(m_bmp, 0, 0);
		}

		/// <summary>
		/// Left empty because OnPaint covers every pixel with the bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (m_dayPicker.Parent == null)
				TopLevelControl.Controls.Add(m_dayPicker);

			// This point is in the parent's coordinates. The offset converts it to the top-level
			// control's client coordinates.
			Point p = new Point(Left, Bottom + 1);
			Point cp1 = Parent.PointToScreen(Parent.Location);
			Point cp2 = TopLevelControl.PointToScreen(Parent.Location);

			p.Offset(cp1.X - cp2.X, cp1.Y - cp2.Y);

			// When the popup would run past the bottom, it moves above the field. If it still
			// starts above the top, it is pinned to the bottom edge.
			if (p.Y + m_dayPicker.Size.Height > TopLevelControl.ClientRectangle.Height)
			{
				p.Y -= Height + m_dayPicker.Size.Height + 2;
				if (p.Y < 0)
					p.Y = TopLevelControl.ClientRectangle.Height - m_dayPicker.Size.Height;
			}
			if (p.X + m_dayPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
			{
				p.X = TopLevelControl.ClientRectangle.Width - m_dayPicker.Size.Width;
			}

			// Passing !Visible toggles the popup, so the checks below raise DropDown or CloseUp to
			// match the new state.
			m_dayPicker.Display(!m_dayPicker.Visible, p.X, p.Y, BackColor, ForeColor);
			if (m_dayPicker.Visible && DropDown != null)
				DropDown(this, EventArgs.Empty);
			if (!m_dayPicker.Visible && CloseUp != null)
				CloseUp(this, EventArgs.Empty);
		}

		private void OnDayPickerCloseUp(object sender, EventArgs e)
		{
			if (CloseUp != null)
				CloseUp(this, EventArgs.Empty);
		}

		private void OnDayPickerValueChanged(object sender, EventArgs e)
		{
			// Repaints before raising ValueChanged so the new date is shown.
			Invalidate();

			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		private void CreateMemoryBitmap(Graphics g)
		{
			// if bitmap width != clientrect width or if bitmap height != clientrect height
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				// Forces the control to 1.5 times the height of "T". A 14 px "T" gives 21, so the
				// next paint finds the sizes equal and keeps the bitmap.
				Height = (int)(g.MeasureString("T", Font).Height * 1.5);

				if (m_bmp != null)
				{
					m_graphics.Dispose();
					m_bmp.Dispose();
				}
				m_bmp = new Bitmap(Width, Height);
				m_graphics = Graphics.FromImage(m_bmp);

				// At scale 1 with Width 100 and Height 21 the corners are (89,8), (96,8) and
				// (92,12), which is a downward triangle.
				m_arrowPoints[0].X = Width - (int)(11 * Dbasic.CRunner.scaleX);
				m_arrowPoints[0].Y = (Height - (int)(5 * Dbasic.CRunner.scaleY))/2;
				m_arrowPoints[1].X = m_arrowPoints[0].X + (int)(7 * Dbasic.CRunner.scaleX);
				m_arrowPoints[1].Y = m_arrowPoints[0].Y;
				m_arrowPoints[2].X = m_arrowPoints[0].X + (int)(7 * Dbasic.CRunner.scaleX) / 2;
				m_arrowPoints[2].Y = m_arrowPoints[0].Y + (int)(4 * Dbasic.CRunner.scaleY);
			}
		}

		private void CreateGdiObjects()
		{
			if (m_brushFrame == null)
				m_brushFrame = new SolidBrush(SystemColors.WindowFrame);
			if (m_penFrame == null)
				m_penFrame = new Pen(SystemColors.WindowFrame);
			// Only the text brush follows ForeColor changes. The frame and disabled brushes keep
			// the system colours read at the first paint.
			if (m_brushFore == null || m_brushFore.Color != ForeColor)
			{
				if (m_brushFore != null) m_brushFore.Dispose();
				m_brushFore = new SolidBrush(ForeColor);
			}
			if (m_brushDisabled == null)
				m_brushDisabled = new SolidBrush(SystemColors.GrayText);
		}

		public string propName { get{return name;} }
	}
}
