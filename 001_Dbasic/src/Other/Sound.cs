namespace Dbasic.Other
{
    public class Sound
    {
    }
}
