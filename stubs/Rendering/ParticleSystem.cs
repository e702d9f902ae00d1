// Stand-in for the Unity engine (UnityEngine.ParticleSystem): a value holder; Play/Stop only mark
// whether it is playing, no particles exist.
namespace UnityEngine
{
    /// <summary>A particle emitter that only remembers whether it plays.</summary>
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public int particleCount
        {
            get { return 0; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Play(bool withChildren)
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Clear()
        {
        }
    }
}
