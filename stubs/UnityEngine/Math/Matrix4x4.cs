// Stand-in for Unity's Matrix4x4: only the members the game's scripts use.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
            m00 = cx.x; m01 = cy.x; m02 = cz.x; m03 = pos.x;
            m10 = cx.y; m11 = cy.y; m12 = cz.y; m13 = pos.y;
            m20 = cx.z; m21 = cy.z; m22 = cz.z; m23 = pos.z;
            m30 = 0; m31 = 0; m32 = 0; m33 = 1;
        }
    }
}
