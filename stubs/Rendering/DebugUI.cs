// Stand-in for the render pipeline's debug panel (UnityEngine.Rendering.DebugUI): the game only
// imports it (`using static`), so it stays empty.
namespace UnityEngine.Rendering
{
    /// <summary>The render pipeline's debug window widgets; nothing of it is used.</summary>
    public class DebugUI
    {
    }
}
