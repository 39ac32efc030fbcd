// Stand-in for UnityEngine's Collider, BoxCollider, Physics raycasts (against box colliders, with
// layer masks) and Camera (orthographic or perspective screen/world conversions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public bool isTrigger;

        /// <summary>
        /// Any collider type other than BoxCollider keeps this body, so in this stub rays never hit
        /// it; in Unity, sphere, capsule and mesh colliders are hit by raycasts too.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Slab test in the collider's own space; an affine map keeps the ray parameter, so the
        /// hit distance is the world distance along the (unit) ray.
        /// </summary>
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int axisHit = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = direction[axis];
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < min[axis] - 1e-5f || o > max[axis] + 1e-5f)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o) / d;
                float t2 = (max[axis] - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axisHit = axis;
                }
                exit = Mathf.Min(exit, t2);
                if (enter > exit + 1e-5f)
                {
                    return false;
                }
            }
            if (axisHit < 0 || enter < 0f)
            {
                return false;
            }
            Vector3 localNormal = Vector3.zero;
            localNormal[axisHit] = direction[axisHit] > 0 ? -1f : 1f;
            normal = transform.TransformDirection(localNormal);
            distance = enter;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Host.FindObjects(typeof(Collider), false))
            {
                Collider collider = (Collider)o;
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (collider.Intersect(ray, out distance, out normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = collider });
                }
            }
            // Hits come back nearest first here, which lets Raycast take the first one; Unity
            // documents no order for RaycastAll results.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
    }

    /// <summary>
    /// Looks along its forward axis; the view covers Screen.width x Screen.height pixels scaled by
    /// rect. Orthographic cameras show orthographicSize world units above and below the centre.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A new camera starts orthographic with size 1 in this stub, unlike Unity, where a new
        /// camera is perspective with orthographicSize 5.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Object o in Host.FindObjects(typeof(Camera), false))
                {
                    Camera camera = (Camera)o;
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return Mathf.RoundToInt(Screen.width * rect.width); }
        }

        public int pixelHeight
        {
            get { return Mathf.RoundToInt(Screen.height * rect.height); }
        }

        private float Aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        private Vector2 ToViewport(Vector3 screen)
        {
            float x = (screen.x - Screen.width * rect.x) / pixelWidth * 2f - 1f;
            float y = (screen.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
            return new Vector2(x, y);
        }

        private Vector3 FromViewport(float x, float y, float z)
        {
            return new Vector3((x + 1f) * 0.5f * pixelWidth + Screen.width * rect.x, (y + 1f) * 0.5f * pixelHeight + Screen.height * rect.y, z);
        }

        private float HalfHeightAt(float depth)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 v = ToViewport(position);
            float half = HalfHeightAt(position.z);
            Vector3 local = new Vector3(v.x * half * Aspect, v.y * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeightAt(local.z);
            if (half == 0f)
            {
                return FromViewport(0f, 0f, local.z);
            }
            return FromViewport(local.x / (half * Aspect), local.y / half, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            // In this stub a perspective ray starts at the camera's own position, while Unity
            // starts it on the near clip plane; the direction passes through the pixel's point at
            // depth 1.
            return new Ray(transform.position, far - transform.position);
        }
    }
}
