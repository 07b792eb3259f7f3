// Stand-in for UnityEngine.Matrix4x4 (Unity engine): affine transform matrices (bottom row 0,0,0,1).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        // The columns: where the unit axes go, and where the origin goes.
        readonly Vector3 _x, _y, _z, _origin;

        internal Matrix4x4(Vector3 x, Vector3 y, Vector3 z, Vector3 origin) { _x = x; _y = y; _z = z; _origin = origin; }

        public Vector3 MultiplyPoint3x4(Vector3 p) { return _origin + _x * p.x + _y * p.y + _z * p.z; }
    }
}
