// Stand-in for UnityEngine physics types (Unity engine): colliders and bodies keep their values; no simulation, raycasts hit nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; }
    }

    // No simulation raises one.
    public class Collision
    {
        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        // Forces act only in a simulation step, and there is none.
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
