// Stand-in for the XNA framework's audio, a device: the engine, banks and cues are made as the game
// asks, but no sound file is read and nothing is played.
namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public Cue GetCue(string name)
        {
            return new Cue();
        }
    }

    public class Cue
    {
        internal Cue()
        {
        }
    }
}
