// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. The camera keeps its position, look-at and view frustum.
namespace MTV3D65
{
    public class TVCameraFactory
    {
        /// <summary>
        /// This stand-in has the engine's main camera only.
        /// </summary>
        public TVCamera GetCamera(int index)
        {
            return TVEngine.Current.Camera;
        }
    }

    public class TVCamera
    {
        internal TV_3DVECTOR Position, LookAt;
        internal float FieldOfView, FarPlane, NearPlane;

        public void SetViewFrustum(float fieldOfView, float farPlane, float nearPlane)
        {
            FieldOfView = fieldOfView;
            FarPlane = farPlane;
            NearPlane = nearPlane;
        }

        public void SetPosition(float x, float y, float z)
        {
            Position = new TV_3DVECTOR(x, y, z);
        }

        public void SetLookAt(float x, float y, float z)
        {
            LookAt = new TV_3DVECTOR(x, y, z);
        }
    }
}
