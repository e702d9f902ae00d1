/// <summary>
/// The visual effect system's global timing, as Unity's VFX settings hold it: the fixed step the
/// effects simulate with and the longest frame time they catch up on. Values only; nothing is
/// simulated here.
/// </summary>
public static class VFXManager
{
    public static float fixedTimeStep = 1f / 60f;
    public static float maxDeltaTime = 0.05f;
}
