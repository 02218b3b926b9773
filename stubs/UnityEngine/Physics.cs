// A stand-in for the Unity engine, not Unity: bodies, trigger boxes and the camera's ray.
// The camera's one mapping: a screen point (x, y) is the world point (x, y), and its ray runs along z through it.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal float fallSpeed;
    }

    public class Collider2D : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Camera : Component
    {
        public static Camera main;

        public Camera()
        {
            main = this;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = new Vector3(position.x, position.y, 0) };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            // Only the ray's origin is tested, whereas Unity casts the whole ray.
            hit.collider = Engine.Active<Collider>().FirstOrDefault(c => Engine.Overlap(ray.origin, new Vector3(), c.transform.position, c.size));
            return hit.collider != null;
        }
    }
}
