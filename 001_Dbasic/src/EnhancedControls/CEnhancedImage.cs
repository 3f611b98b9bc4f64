/*
 * PictureBox carrying a name, an imageMode string and a picFile path; ReturnImage exposes its
 * Image.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.EnhancedControls {
	public class CEnhancedImage : PictureBox, IImage, IEnhancedControl {
		public string name;
		public string imageMode = "CNormalImage";
		public string picFile = "";
		public string propName { get { return name; } }
		public Image ReturnImage {
			get { return Image; }
		}
	}
}
