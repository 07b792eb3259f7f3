// Stand-in for UnityEngine.Transform (Unity engine): the hierarchy in sibling order, and local/world pose maths.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        /// <summary>
        /// No setter here for forward or right, unlike Unity, where setting either turns the
        /// object.
        /// </summary>
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        // The product of the scales up the hierarchy (exact without rotated non-uniform scale).
        internal Vector3 lossyScale
        {
            // Internal in this stub, unlike Unity, where lossyScale is public.
            get { return _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale); }
        }

        // The map InverseTransformPoint makes, as a matrix.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 o = InverseTransformPoint(Vector3.zero);
                return new Matrix4x4(InverseTransformPoint(Vector3.right) - o, InverseTransformPoint(Vector3.up) - o, InverseTransformPoint(Vector3.forward) - o, o);
            }
        }

        /// <summary>
        /// Internal in this stub, unlike Unity's public TransformPoint.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = _localPosition + _localRotation * Mul(_localScale, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
        }

        // Euler degrees about the object's own axes.
        public void Rotate(Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler(eulers); }

        // A new parent keeps the world pose. Objects moved into or out of the active hierarchy are told.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (ReferenceEquals(value, _parent)) return;
                bool wasActive = go.activeInHierarchy;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                Detach();
                if ((object)value != null) Attach(value);
                else if (!go.template) GameObject.roots.Add(go);
                position = pos;
                rotation = rot;
                _localScale = Div(scale, _parent == null ? Vector3.one : _parent.lossyScale);
                Lifecycle.ActiveChanged(go, wasActive);
            }
        }

        internal void Attach(Transform parent)
        {
            _parent = parent;
            parent._children.Add(this);
            if (!go.template) go.SetKept(parent.go.kept);
        }

        internal void Detach()
        {
            if (_parent != null) _parent._children.Remove(this);
            else GameObject.roots.Remove(go);
            _parent = null;
        }

        internal void CopyPose(Transform from)
        {
            _localPosition = from._localPosition;
            _localRotation = from._localRotation;
            _localScale = from._localScale;
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        // A child by name, or a path of names split by '/'.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
