// Stand-in for UnityEngine.Matrix4x4 (Unity engine): affine transform matrices (bottom row 0,0,0,1).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 c0 = q * new Vector3(s.x, 0f, 0f), c1 = q * new Vector3(0f, s.y, 0f), c2 = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4 {
                m00 = c0.x, m01 = c1.x, m02 = c2.x, m03 = pos.x,
                m10 = c0.y, m11 = c1.y, m12 = c2.y, m13 = pos.y,
                m20 = c0.z, m21 = c1.z, m22 = c2.z, m23 = pos.z };
        }

        public Matrix4x4 inverse
        {
            get
            {
                float c00 = m11 * m22 - m12 * m21, c01 = m02 * m21 - m01 * m22, c02 = m01 * m12 - m02 * m11;
                float c10 = m12 * m20 - m10 * m22, c11 = m00 * m22 - m02 * m20, c12 = m02 * m10 - m00 * m12;
                float c20 = m10 * m21 - m11 * m20, c21 = m01 * m20 - m00 * m21, c22 = m00 * m11 - m01 * m10;
                float det = m00 * c00 + m01 * c10 + m02 * c20;
                if (det == 0f) return new Matrix4x4();
                float k = 1f / det;
                Matrix4x4 r = new Matrix4x4 {
                    m00 = c00 * k, m01 = c01 * k, m02 = c02 * k,
                    m10 = c10 * k, m11 = c11 * k, m12 = c12 * k,
                    m20 = c20 * k, m21 = c21 * k, m22 = c22 * k };
                Vector3 t = r.MultiplyVector(new Vector3(m03, m13, m23));
                r.m03 = -t.x; r.m13 = -t.y; r.m23 = -t.z;
                return r;
            }
        }

        internal Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return MultiplyVector(p) + new Vector3(m03, m13, m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Vector3 c0 = a.MultiplyVector(new Vector3(b.m00, b.m10, b.m20)), c1 = a.MultiplyVector(new Vector3(b.m01, b.m11, b.m21));
            Vector3 c2 = a.MultiplyVector(new Vector3(b.m02, b.m12, b.m22)), t = a.MultiplyPoint3x4(new Vector3(b.m03, b.m13, b.m23));
            return new Matrix4x4 {
                m00 = c0.x, m01 = c1.x, m02 = c2.x, m03 = t.x,
                m10 = c0.y, m11 = c1.y, m12 = c2.y, m13 = t.y,
                m20 = c0.z, m21 = c1.z, m22 = c2.z, m23 = t.z };
        }
    }
}
