// Stand-in for the XNA framework's audio, a device: the engine, banks and cues only keep their
// names; no sound file is read and nothing is played.
namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public readonly string Name;

        public AudioEngine(string settingsFile)
        {
            Name = settingsFile;
        }
    }

    public class WaveBank
    {
        public readonly string Name;

        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            Name = nonStreamingWaveBankFilename;
        }
    }

    public class SoundBank
    {
        public readonly string Name;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            Name = filename;
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    public class Cue
    {
        public readonly string Name;

        internal Cue(string name)
        {
            Name = name;
        }
    }
}
