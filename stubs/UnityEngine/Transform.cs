// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentSilently(value);
                position = p;
                rotation = r;
                Vector3 ps = parentValue ? parentValue.lossyScale : Vector3.one;
                localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
                gameObject.RefreshState();
            }
        }

        internal void SetParentSilently(Transform value)
        {
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
        }

        public Transform root { get { return parentValue ? parentValue.root : this; } }

        public Vector3 position
        {
            get { return parentValue ? parentValue.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentValue ? parentValue.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentValue ? parentValue.rotation * localRotation : localRotation; }
            set { localRotation = parentValue ? Inverse(parentValue.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale, p = parentValue ? parentValue.lossyScale : Vector3.one;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            // In Unity this setter sets rotation to Quaternion.FromToRotation(Vector3.up, value),
            // dropping any twist around the new up. Here the current rotation is turned by the
            // shortest arc from the current up, so the twist is kept, and a value parallel or
            // opposite to up (cross product under 1e-6) changes nothing.
            set
            {
                Vector3 from = up, axis = Vector3.Cross(from, value);
                float angle = (float)System.Math.Atan2(axis.magnitude, from.x * value.x + from.y * value.y + from.z * value.z) * 57.29578f;
                if (axis.magnitude > 1e-6f) rotation = Quaternion.AngleAxis(angle, axis.normalized) * rotation;
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = localScale, v = localPosition + localRotation * new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
            return parentValue ? parentValue.TransformPoint(v) : v;
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = Inverse(localRotation) * ((parentValue ? parentValue.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        // Finds a descendant by a path of child names ("a/b").
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
