// Stand-in for the Unity engine's Transform and RectTransform: a parent/child hierarchy whose world
// position, rotation and scale are composed through the parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            var worldRotation = rotation;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            foreach (var b in Descendants().SelectMany(t => t.gameObject._components).OfType<MonoBehaviour>().ToList())
            {
                EngineHost.Refresh(b);
            }
        }

        public Transform Find(string name)
        {
            var found = this;
            foreach (var part in name.Split('/'))
            {
                found = found?._children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (var child in _children.ToList())
            {
                foreach (var t in child.Descendants())
                {
                    yield return t;
                }
            }
        }
    }

    /// <summary>
    /// On the overlay canvas, position is in screen pixels and sizeDelta is the size in pixels.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax = Vector2.one;
        public Vector2 sizeDelta;

        internal bool Contains(Vector2 point)
        {
            // sizeDelta counts as the full size whatever the anchors, with the pivot taken at the
            // centre, while in Unity sizeDelta is the size only when both anchors meet and
            // otherwise is the difference from the anchored area.
            var size = Vector3.Scale(lossyScale, new Vector3(sizeDelta.x, sizeDelta.y, 0f));
            var centre = position;
            return Mathf.Abs(point.x - centre.x) < size.x * 0.5f && Mathf.Abs(point.y - centre.y) < size.y * 0.5f;
        }
    }
}
