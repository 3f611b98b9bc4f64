/*
 * Plays the wave file at the given path.
 */
using System.Media;

namespace Dbasic
{
    /// <summary>
    /// Plays a wave file.
    /// </summary>
    public class Sound
    {
        private string path;

        public Sound(string path)
        {
            this.path = path;
        }

        public void Play()
        {
            // Play returns at once, and each call makes a new player.
            new SoundPlayer(path).Play();
        }
    }
}
