// Stand-in for the engine's physics (Collider, BoxCollider, Collision): a box collider is a unit box
// scaled by the object's localScale at its position; the host sends OnCollisionEnter when two start
// to overlap.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 sa = transform.localScale, sb = other.transform.localScale;
            return Math.Abs(a.x - b.x) < (sa.x + sb.x) / 2f
                && Math.Abs(a.y - b.y) < (sa.y + sb.y) / 2f
                && Math.Abs(a.z - b.z) < (sa.z + sb.z) / 2f;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }
}
