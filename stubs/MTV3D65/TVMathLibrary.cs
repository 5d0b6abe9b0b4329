// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. The vector maths is real; angles are in radians, as the program sets.
using System;

namespace MTV3D65
{
    public class TVMathLibrary
    {
        public void TVVec3Normalize(ref TV_3DVECTOR result, TV_3DVECTOR vector)
        {
            result = Normalized(vector);
        }

        /// <summary>
        /// The point at the given distance from the center, turned by the horizontal angle
        /// round the vertical axis and raised by the vertical angle.
        /// </summary>
        public TV_3DVECTOR MoveAroundPoint(TV_3DVECTOR center, float distance, float horizontalAngle, float verticalAngle)
        {
            return new TV_3DVECTOR(
                center.x + distance * (float)(Math.Cos(verticalAngle) * Math.Cos(horizontalAngle)),
                center.y + distance * (float)Math.Sin(verticalAngle),
                center.z + distance * (float)(Math.Cos(verticalAngle) * Math.Sin(horizontalAngle)));
        }

        internal static float Dot(TV_3DVECTOR a, TV_3DVECTOR b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static TV_3DVECTOR Cross(TV_3DVECTOR a, TV_3DVECTOR b)
        {
            return new TV_3DVECTOR(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static TV_3DVECTOR Subtract(TV_3DVECTOR a, TV_3DVECTOR b)
        {
            return new TV_3DVECTOR(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        internal static TV_3DVECTOR Normalized(TV_3DVECTOR vector)
        {
            float length = (float)Math.Sqrt(Dot(vector, vector));
            return length == 0 ? vector : new TV_3DVECTOR(vector.x / length, vector.y / length, vector.z / length);
        }
    }
}
