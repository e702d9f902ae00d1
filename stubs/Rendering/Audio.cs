// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, AudioListener): value holders;
// no sound is made. A source plays from Play until Stop, or until its clip's length has passed when
// it does not loop (a blank clip lasts 0 s).
namespace UnityEngine
{
    /// <summary>A sound asset; a blank placeholder has no length.</summary>
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        /// <summary>Length in seconds (0 for a blank placeholder).</summary>
        public float length { get; private set; }
    }

    /// <summary>Plays clips (here: keeps its settings and whether it is playing).</summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        /// <summary>Playing from Play until Stop, or until a non-looping clip's length has passed.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>The ear of the scene; only the master volume is kept.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
