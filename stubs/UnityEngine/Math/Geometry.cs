// Stand-in for UnityEngine.Plane, Ray and Rect (Unity engine): geometry structs.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 _origin, _direction;

        internal Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

        public Vector3 origin { get { return _origin; } }
        public Vector3 direction { get { return _direction; } }
    }

    public struct Plane
    {
        Vector3 _normal;
        float _distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            _normal = inNormal.normalized;
            _distance = -Vector3.Dot(_normal, inPoint);
        }

        // enter = distance along the ray to the plane; true only in front of the origin.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, _normal);
            if (Mathf.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = (-Vector3.Dot(ray.origin, _normal) - _distance) / along;
            return enter > 0f;
        }
    }

    // Only passed to GUI.Label, which draws nothing.
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }
}
