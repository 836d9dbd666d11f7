// Stand-in for UnityEngine.Matrix4x4 (engine): a transform matrix built from position, rotation and scale.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        // Columns 0..2 are the rotated, scaled axes; column 3 is the position.
        public Vector4 column0, column1, column2, column3;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                column0 = new Vector4(x.x, x.y, x.z, 0f),
                column1 = new Vector4(y.x, y.y, y.z, 0f),
                column2 = new Vector4(z.x, z.y, z.z, 0f),
                column3 = new Vector4(pos.x, pos.y, pos.z, 1f)
            };
        }
    }
}
