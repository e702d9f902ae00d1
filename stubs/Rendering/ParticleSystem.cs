// Stand-in for the Unity engine (UnityEngine.ParticleSystem): the game only names the type; no
// particles exist.
namespace UnityEngine
{
    /// <summary>A particle emitter; nothing is emitted.</summary>
    public class ParticleSystem : Component
    {
    }
}
