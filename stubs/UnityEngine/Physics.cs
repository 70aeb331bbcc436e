// Stands in for UnityEngine.Physics: casts a ray against the enabled box colliders' world bounds (axis-aligned boxes), the
// nearest hit first. With a camera's ScreenPointToRay (Camera.cs) it serves the game's own touch raycasts (the battle
// board's panels, Release/200_MainGame/MGObject_FloorRoot: an orthographic camera, each panel a unit box of its own).
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool got = false;
            float best = maxDistance;
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.enabled) continue;
                float d;
                if (Hit(c.bounds, ray, out d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    got = true;
                }
            }
            return got;
        }

        // slab test of a ray against an axis-aligned box
        static bool Hit(Bounds b, Ray ray, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) { distance = 0f; return false; }
            }
            distance = near;
            return true;
        }
    }
}
