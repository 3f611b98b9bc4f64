namespace Dbasic.DesignControls
{
    public interface IDesignControl
    {
        int Top { get; set; }
        int Left { get; set; }
        int Width { get; set; }
        int Height { get; set; }
    }
}
