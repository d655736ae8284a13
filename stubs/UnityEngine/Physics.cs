// Stand-in for the Unity engine: the orthographic camera, 2D box colliders and raycasts, LineRenderer.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main => Engine.All.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Always casts along +z from the camera's own position, even when orthographic is false;
        /// Unity casts along the camera's facing and, for a perspective camera, toward the point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            var c = transform.position;
            return new Ray(new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x + HalfWidth) / (2 * HalfWidth) * Screen.width, (p.y - c.y + orthographicSize) / (2 * orthographicSize) * Screen.height, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public static class Physics2D
    {
        // The nearest box along the ray; a box holding the origin is hit at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            direction = ((Vector3)direction).normalized;
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (var box in Engine.All.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled))
            {
                var s = box.transform.lossyScale;
                Vector2 c = (Vector2)box.transform.position + box.offset;
                // Extents ignore the box's rotation, so a turned box is tested as axis-aligned;
                // Unity's BoxCollider2D turns with its transform.
                Vector2 h = new Vector2(box.size.x * Math.Abs(s.x) / 2, box.size.y * Math.Abs(s.y) / 2);
                float tMin = 0, tMax = float.MaxValue;
                if (!Slab(origin.x, direction.x, c.x - h.x, c.x + h.x, ref tMin, ref tMax) || !Slab(origin.y, direction.y, c.y - h.y, c.y + h.y, ref tMin, ref tMax) || tMin >= bestT) continue;
                bestT = tMin;
                best = new RaycastHit2D { collider = box, point = origin + direction * tMin };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(a, b));
            tMax = Math.Min(tMax, Math.Max(a, b));
            return tMin <= tMax;
        }
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
