// Stand-in for Plugin.SimpleAudioPlayer: the phone's speaker, which keeps the loaded sound and
// counts what it plays.
using System.IO;
using Plugin.SimpleAudioPlayer.Abstractions;

namespace Plugin.SimpleAudioPlayer.Abstractions
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);
        void Play();
    }
}

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new Speaker();

        public class Speaker : ISimpleAudioPlayer
        {
            byte[] _sound;

            public int Played { get; private set; }

            public bool Load(Stream audioStream)
            {
                if (audioStream == null)
                    return false;
                var buffer = new MemoryStream();
                audioStream.CopyTo(buffer);
                _sound = buffer.ToArray();
                return true;
            }

            /// <summary>
            /// Makes no sound and only counts plays after a successful Load; the plug-in plays the
            /// audio.
            /// </summary>
            public void Play()
            {
                if (_sound != null)
                    Played++;
            }
        }
    }
}
