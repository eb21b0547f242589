using UnityEngine;

namespace Telraria
{
    // 회전 행렬 함수 모음.
    public static class TelrariaMatrix
    {
        // vAxis(단위 벡터) 축으로 fAngle도 회전 (Quaternion.AngleAxis와 같은 방향).
        public static Matrix4x4 AxisAngle(float fAngle, Vector3 vAxis)
        {
            float c = Mathf.Cos(fAngle * Mathf.Deg2Rad);
            float s = Mathf.Sin(fAngle * Mathf.Deg2Rad);
            float t = 1.0f - c;
            float x = vAxis.x, y = vAxis.y, z = vAxis.z;

            Matrix4x4 m = Matrix4x4.identity;
            m.m00 = t * x * x + c;     m.m01 = t * x * y - s * z; m.m02 = t * x * z + s * y;
            m.m10 = t * x * y + s * z; m.m11 = t * y * y + c;     m.m12 = t * y * z - s * x;
            m.m20 = t * x * z - s * y; m.m21 = t * y * z + s * x; m.m22 = t * z * z + c;
            return m;
        }

        // 라디안 (x, y, z) 회전 행렬 = RotX * RotY * RotZ (Z 먼저 적용). 각 축은 Quaternion.AngleAxis와
        // 반대로 돈다: y = -π/2이면 (-1, 0, 0)이 +Z가 되고, z < 0이면 아래를 향한다.
        public static Matrix4x4 SetRotationMatrix(Vector3 vRadian)
        {
            float cx = Mathf.Cos(vRadian.x), sx = Mathf.Sin(vRadian.x);
            float cy = Mathf.Cos(vRadian.y), sy = Mathf.Sin(vRadian.y);
            float cz = Mathf.Cos(vRadian.z), sz = Mathf.Sin(vRadian.z);

            Matrix4x4 m = Matrix4x4.identity;
            m.m00 = cy * cz;                 m.m01 = cy * sz;                 m.m02 = -sy;
            m.m10 = sx * sy * cz - cx * sz;  m.m11 = sx * sy * sz + cx * cz;  m.m12 = sx * cy;
            m.m20 = cx * sy * cz + sx * sz;  m.m21 = cx * sy * sz - sx * cz;  m.m22 = cx * cy;
            return m;
        }
    }
}
