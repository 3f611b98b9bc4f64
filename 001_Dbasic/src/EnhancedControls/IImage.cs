using System.Drawing;

namespace Dbasic.EnhancedControls {
	public interface IImage {
		Image ReturnImage { get; }
	}
}
