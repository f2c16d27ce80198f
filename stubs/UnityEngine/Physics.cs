// Stand-in for the Unity engine (UnityEngine): renderers and colliders, and a ray cast against
// collider boxes. A collider is the box of its transform's position, rotation and scale; there
// is no other physics.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (GameObject go in PlayerLoop.s_Objects.ToArray())
            {
                Collider c = go.collider;
                if (c == null || !c.enabled || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                float t;
                Quaternion toBox = Quaternion.Inverse(go.transform.rotation);
                if (HitBox(toBox * (origin - go.transform.position), toBox * dir, go.transform.lossyScale, out t) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.point = origin + dir * t;
                }
            }
            return found;
        }

        // The ray in the box's own frame, the box centred on the origin.
        static bool HitBox(Vector3 o, Vector3 d, Vector3 size, out float hit)
        {
            float near = 0f, far = float.MaxValue;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            float[] half = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
            for (int i = 0; i < 3; i++)
            {
                float min = -half[i], max = half[i];
                if (Math.Abs(dd[i]) < 1e-8f)
                {
                    if (oo[i] < min || oo[i] > max) { hit = 0; return false; }
                    continue;
                }
                float t1 = (min - oo[i]) / dd[i], t2 = (max - oo[i]) / dd[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside a box hits it at distance 0, whereas Unity's ray cast does
            // not report a collider the ray starts inside.
            hit = near;
            return near <= far;
        }
    }
}
