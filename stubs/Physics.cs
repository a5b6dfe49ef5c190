// Stand-in for the Unity engine's cameras and physics queries: a top-down orthographic Camera's
// ScreenPointToRay, and Physics.Raycast against axis-aligned BoxColliders with a layer mask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>
        /// The camera looks straight down: screen right is +x and screen up is +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            var origin = transform.position + new Vector3((pos.x - Screen.width * 0.5f) * unitsPerPixel, 0f, (pos.y - Screen.height * 0.5f) * unitsPerPixel);
            return new Ray(origin, new Vector3(0f, -1f, 0f));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Raycast(Ray ray, out float distance)
        {
            // Rotation is ignored: the box stays axis-aligned in world space and only its centre
            // and lossyScale follow the transform, while Unity's box turns with its object.
            var c = transform.TransformPoint(center);
            var half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { c.x - Mathf.Abs(half.x), c.y - Mathf.Abs(half.y), c.z - Mathf.Abs(half.z) };
            float[] max = { c.x + Mathf.Abs(half.x), c.y + Mathf.Abs(half.y), c.z + Mathf.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            // A ray that starts inside the box gets near below zero and so hits at distance 0,
            // whereas Unity's Raycast does not detect colliders the ray starts inside.
            distance = Mathf.Max(near, 0f);
            return near <= far && far >= 0f;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        internal static List<RaycastHit> RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            // Only BoxColliders are tested, while Unity casts against every collider type.
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && box.Raycast(ray, out var distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = box, distance = distance, point = ray.origin + ray.direction * distance });
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }
    }
}
