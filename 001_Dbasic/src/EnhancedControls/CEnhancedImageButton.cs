using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A button that draws its picture (placed by imageMode) and its centred caption. While
	/// pressed, only the back colour and the caption are drawn. When Transparent, it shows what
	/// lies under it and the picture's top-left colour is keyed out.
	/// </summary>
	public class CEnhancedImageButton : Control, IImage, IEnhancedControl {
		public string name;
		public Bitmap MyBitmap;
		public string imageMode;
		public bool Transparent;
		ImageAttributes imageAttr = new ImageAttributes();
		bool pressed;

		public string propName { get { return name; } }

		public Image ReturnImage {
			get { return MyBitmap; }
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			pressed = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
		}

		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			if (pressed || !Transparent)
				g.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
			else if (Parent is CEnhancedForm)
				((CEnhancedForm)Parent).PaintUnder(g, this);
			else
				g.FillRectangle(new SolidBrush(Parent.BackColor), ClientRectangle);

			if (MyBitmap != null && !pressed) {
				imageAttr.ClearColorKey();
				if (Transparent)
					imageAttr.SetColorKey(MyBitmap.GetPixel(0, 0), MyBitmap.GetPixel(0, 0));
				Rectangle rect;
				switch (imageMode.ToLower(CRunner.cul)) {
					case "ccenterimage":
						rect = new Rectangle(Width / 2 - MyBitmap.Width / 2, Height / 2 - MyBitmap.Height / 2, MyBitmap.Width, MyBitmap.Height);
						break;
					case "cstretchimage":
						rect = new Rectangle(0, 0, Width, Height);
						break;
					default:
						rect = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
						break;
				}
				g.DrawImage(MyBitmap, rect, 0, 0, MyBitmap.Width, MyBitmap.Height, GraphicsUnit.Pixel, imageAttr);
			}

			SizeF sz = g.MeasureString(Text, Font);
			g.DrawString(Text, Font, new SolidBrush(ForeColor), (Width - sz.Width) / 2, (Height - sz.Height) / 2);
		}
	}
}
