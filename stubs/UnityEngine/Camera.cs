// Stands in for Unity's Camera: keeps its settings and maps screen points to the world; every camera is taken as orthographic, looking along its transform's forward.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        Matrix4x4? customProjection;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Physics.Active<Camera>()) if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }
        public static Camera[] allCameras { get { return new List<Camera>(Physics.Active<Camera>()).ToArray(); } }

        // Half the view's height in world units.
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; } = 0.3f;
        public float farClipPlane { get; } = 1000;
        // The part of the screen drawn to, in 0..1 units.
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ?? Orthographic(); }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix() { customProjection = null; }

        // OpenGL-style orthographic projection of the view.
        Matrix4x4 Orthographic()
        {
            float aspect = Screen.width * rect.width / (Screen.height * rect.height), depth = farClipPlane - nearClipPlane;
            return new Matrix4x4
            {
                m00 = 1 / (aspect * orthographicSize), m11 = 1 / orthographicSize,
                m22 = -2 / depth, m23 = -(farClipPlane + nearClipPlane) / depth, m33 = 1
            };
        }

        // From the point on the near plane, along the view.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }

        // position: pixels from the bottom left, z the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float width = Screen.width * rect.width, height = Screen.height * rect.height, unit = 2 * orthographicSize / height;
            var offset = new Vector3((position.x - Screen.width * rect.x - width / 2) * unit,
                                     (position.y - Screen.height * rect.y - height / 2) * unit, position.z);
            return transform.position + transform.rotation * offset;
        }
    }
}
