// Stand-in for the Unity engine (UnityEngine.LayerMask): the names of Unity's built-in layers to
// their numbers; a name no project layer has gives -1, as in Unity.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(builtIn, layerName);
        }
    }
}
