using System.Drawing;

namespace Dbasic.DesignControls
{
    /// <summary>
    /// What the designer needs from each design control and from the designed form itself.
    /// </summary>
    public interface IDesignControl
    {
        int Top { get; set; }
        int Left { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        string name { get; set; }
        Color PenColor { set; }
        Font font { get; set; }
        string[] EventsName { get; }
        bool myEnabled { get; set; }
        bool myVisible { get; set; }
        void CopyControl();
        void SpecialProperties(bool close, bool save);
    }
}
