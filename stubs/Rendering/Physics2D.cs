// Stand-in for the Unity engine (UnityEngine.Physics2D, Collider2D, BoxCollider2D, RaycastHit2D):
// no physics runs here, so colliders only keep their settings and a raycast hits nothing.
namespace UnityEngine
{
    /// <summary>Base of the 2D colliders.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    /// <summary>A box collider: its size and offset.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    /// <summary>What a raycast hit; the empty result converts to false.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public Vector2 point { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>2D physics queries: nothing is simulated, so nothing is hit.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return default(RaycastHit2D);
        }
    }
}
