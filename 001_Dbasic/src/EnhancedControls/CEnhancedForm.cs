using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A program's form. The drawing commands draw on bitmap, in script units, and the form paints
	/// it scaled by fixX/fixY. With foreLayer on, foreBitmap is painted over it through imageAttr,
	/// whose colour key leaves the layer's key colour see-through.
	/// </summary>
	public class CEnhancedForm : Form, IEnhancedControl, IImage {
		public string name;
		public bool hideEventAdded;
		public bool activeState;
		public bool cancelClose;
		public Bitmap bitmap;
		public Graphics graphics;
		public Rectangle destRect;
		public bool foreLayer;
		public Bitmap foreBitmap;
		public Graphics foreGraphics;
		public ImageAttributes imageAttr = new ImageAttributes();
		public MainMenu mainMenu1 = new MainMenu();

		/// <summary>
		/// As on the device, the form fills the screen: its client area is the screen less 52
		/// scaled units of bars, the size Cform's Width and Height report.
		/// </summary>
		public CEnhancedForm() {
			Menu = mainMenu1;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(0, 0);
			Size size = new Size(Screen.PrimaryScreen.Bounds.Width, (int)(Screen.PrimaryScreen.Bounds.Height - 52 * CRunner.scaleY));
			ClientSize = size;
			destRect = new Rectangle(0, 0, (int)(size.Width / CRunner.fixX), (int)(size.Height / CRunner.fixY));
			bitmap = new Bitmap(destRect.Width, destRect.Height);
			graphics = Graphics.FromImage(bitmap);
		}

		public string propName { get { return name; } }

		public Image ReturnImage {
			get { return bitmap; }
		}

		/// <summary>
		/// Invalidates a rectangle given in script units.
		/// </summary>
		public void FixedInvalidate(Rectangle rect) {
			Invalidate(new Rectangle((int)(rect.X * CRunner.fixX), (int)(rect.Y * CRunner.fixY), (int)(rect.Width * CRunner.fixX), (int)(rect.Height * CRunner.fixY)));
		}

		/// <summary>
		/// Draws the part of the form's picture that lies under a child control, for transparent
		/// controls.
		/// </summary>
		internal void PaintUnder(Graphics g, Control c) {
			g.DrawImage(bitmap, c.ClientRectangle, new Rectangle((int)(c.Left / CRunner.fixX), (int)(c.Top / CRunner.fixY), (int)(c.Width / CRunner.fixX), (int)(c.Height / CRunner.fixY)), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// destRect in screen pixels: the area the bitmap is painted on.
		/// </summary>
		Rectangle ScreenRect {
			get { return new Rectangle(0, 0, (int)(destRect.Width * CRunner.fixX), (int)(destRect.Height * CRunner.fixY)); }
		}

		/// <summary>
		/// Sets the client size again, because menu items added after the constructor can take
		/// their bar out of the client area.
		/// </summary>
		protected override void OnLoad(System.EventArgs e) {
			ClientSize = ScreenRect.Size;
			base.OnLoad(e);
		}

		/// <summary>
		/// Left empty because OnPaint covers the client area from the bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
		}

		protected override void OnPaint(PaintEventArgs e) {
			Rectangle screenRect = ScreenRect;
			e.Graphics.DrawImage(bitmap, screenRect, destRect, GraphicsUnit.Pixel);
			if (foreLayer)
				e.Graphics.DrawImage(foreBitmap, screenRect, 0, 0, destRect.Width, destRect.Height, GraphicsUnit.Pixel, imageAttr);
		}
	}
}
