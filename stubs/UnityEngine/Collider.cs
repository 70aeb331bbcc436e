// Stands in for UnityEngine.Collider: an enabled flag and world bounds for the stand-in's ray casts.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
