using System.Drawing;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A control whose picture scripts can read; the image handed out is a Bitmap.
	/// </summary>
	public interface IImage {
		Image ReturnImage { get; }
	}
}
