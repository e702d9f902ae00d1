// Stand-in for Unity's Visual Effect Graph settings (UnityEngine.VFX.VFXManager): the fixed step the
// effects simulate with and the longest frame time they catch up on. Values only; nothing is
// simulated here.
namespace UnityEngine.VFX
{
    public static class VFXManager
    {
        public static float fixedTimeStep { get; set; } = 1f / 60f;

        public static float maxDeltaTime { get; set; } = 0.05f;
    }
}
