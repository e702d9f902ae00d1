// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera's numbers; Camera.main
// is the first enabled camera on an active object tagged "MainCamera" (null when none, as in Unity).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.m_Enabled && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        private float UnitsPerPixel => Screen.height == 0 ? 0f : orthographicSize * 2f / Screen.height;

        /// <summary>Screen pixels to world space, for an orthographic camera looking along +z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * k, camera.y + (position.y - Screen.height / 2f) * k, camera.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            float k = UnitsPerPixel;
            if (k == 0f)
            {
                return Vector3.zero;
            }
            return new Vector3((position.x - camera.x) / k + Screen.width / 2f, (position.y - camera.y) / k + Screen.height / 2f, position.z - camera.z);
        }
    }
}
