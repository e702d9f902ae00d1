// Stand-in for the Unity engine (UnityEngine.Camera): nothing is rendered, but the camera keeps its
// settings and converts between screen and world points from its position, rotation, size and the
// Screen size, as Unity does; Camera.main is the first enabled camera tagged "MainCamera".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A camera: its projection settings and the screen/world conversions.</summary>
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                foreach (Camera camera in cameras)
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get; set; }

        /// <summary>Half the height of the view in world units (orthographic).</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        /// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfScreen = Math.Max(1, Screen.height) / 2f;
            Vector3 local = new Vector3(
                (position.x - Screen.width / 2f) / halfScreen * halfHeight,
                (position.y - Screen.height / 2f) / halfScreen * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point to screen pixels (z: distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfScreen = Math.Max(1, Screen.height) / 2f;
            if (halfHeight == 0f)
            {
                return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z);
            }
            return new Vector3(
                local.x / halfHeight * halfScreen + Screen.width / 2f,
                local.y / halfHeight * halfScreen + Screen.height / 2f,
                local.z);
        }

        /// <summary>Half the view height at a distance: the orthographic size, or from the field of view.</summary>
        private float HalfHeightAt(float distance)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return (float)Math.Tan(fieldOfView * Math.PI / 360.0) * distance;
        }
    }
}
