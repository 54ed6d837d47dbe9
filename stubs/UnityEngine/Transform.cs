// Stand-in for the Unity engine (UnityEngine.Transform): the object tree and local/world
// position, rotation and scale with real maths. Not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public int GetSiblingIndex() { return _parent == null ? StandInEngine.roots.IndexOf(gameObject) : _parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // For a root object this stub returns without moving it; Unity's SetSiblingIndex also
            // reorders root objects within the scene.
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            SetParentInternal(newParent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now)
            {
                if (now) gameObject.Activated(); else gameObject.Deactivated();
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        internal void SetParentInternal(Transform newParent)
        {
            if (_parent != null) _parent.children.Remove(this);
            else StandInEngine.roots.Remove(gameObject);
            _parent = newParent;
            if (_parent != null) _parent.children.Add(this);
            else if (!gameObject.isAsset && !gameObject.destroyed) StandInEngine.roots.Add(gameObject);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (_parent == null) return localScale;
                var p = _parent.lossyScale;
                // This multiplies the scales per axis and ignores the parents' rotation, whereas
                // Unity derives lossyScale from the full world matrix, so the two differ under a
                // rotated parent with non-uniform scale.
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point) { return localToWorldMatrix.MultiplyPoint(point); }

        public Vector3 InverseTransformPoint(Vector3 point) { return localToWorldMatrix.inverse.MultiplyPoint(point); }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }
}
