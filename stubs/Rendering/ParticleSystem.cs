// Stand-in for the Unity engine (UnityEngine.ParticleSystem): a value holder; Play/Stop only mark
// whether it is playing, no particles exist.
namespace UnityEngine
{
    /// <summary>A particle emitter that only remembers whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
