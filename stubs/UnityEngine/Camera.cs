// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera's numbers; Camera.main
// is the first enabled camera on an active object tagged "MainCamera" (null when none, as in Unity).
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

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

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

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

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(Screen.width == 0 ? 0f : s.x / Screen.width, Screen.height == 0 ? 0f : s.y / Screen.height, s.z);
        }
    }
}
