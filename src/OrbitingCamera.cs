/*
 * Each update, the mouse moves camera 0 in an orbit around a fixed point 25 units up. A
 * left-button drag changes pitch and yaw, and the wheel changes the distance. The position is then
 * rebuilt from these values, and the camera is aimed back at the point.
 */
using System;
using MTV3D65;
using ComponentFramework;

namespace IsotropicLightingModels
{
    [AutoLoad]
    class OrbitingCamera : Component
    {
        const float CameraRotationSpeed = 0.0025f;
        static readonly TV_3DVECTOR Origin = new TV_3DVECTOR(0, 25.0f, 0);

        TVCamera camera;
        TV_2DVECTOR cameraAngles;
        float zoom = 150f;

        public OrbitingCamera(ICore core)
            : base(core)
        {
        }

        public override void Initialize()
        {
            camera = CameraFactory.GetCamera(0);
            camera.SetViewFrustum(50f, 1000, 0.1f);
            camera.SetPosition(-50f, 50, -50);
        }

        public override void Update(TimeSpan elapsedTime)
        {
            int dx = 0, dy = 0, mouseWheel = 0;
            bool _ = false;
            bool left = false;

            InputEngine.GetMouseState(ref dx, ref dy, ref left, ref _, ref _, ref _, ref mouseWheel);
            if (left)
            {
                // Pitch stays 0.01 radians inside plus or minus half pi; at 0.0025 per pixel, a
                // 100-pixel drag changes it by 0.25 radians.
                cameraAngles.x = MathHelper.Clamp(cameraAngles.x - dy * CameraRotationSpeed, -MathHelper.HalfPi + 0.01f, MathHelper.HalfPi - 0.01f);
                cameraAngles.y += dx * CameraRotationSpeed;
            }
            if (mouseWheel != 0)
                zoom -= mouseWheel / 32.0f;

            var position = MathLibrary.MoveAroundPoint(Origin,
                zoom, cameraAngles.y, cameraAngles.x);

            camera.SetPosition(position.x, position.y, position.z);
            camera.SetLookAt(Origin.x, Origin.y, Origin.z);
        }
    }
}
