using UnityEngine;

namespace MIVEFEN
{
    public class CameraRotationController : CameraController
    {
        // Degrees added to the yaw (x) and pitch (y) that look at the target.
        public float xOffset;
        public float yOffset;
        // Shares of the field of view within which the camera does not turn after the target.
        public float xDeadzone;
        public float yDeadzone;
        public float rotationDamping;
        public Vector3 targetOffset;
        public float zRotation;

        // Each axis turns only by the part of its angle outside the deadzone; a damping of 0
        // turns at once.
        public override void Interpolate()
        {
            Vector3 angles = targetCamera.transform.eulerAngles;
            Vector3 look = Quaternion.LookRotation(target.position + targetOffset - targetCamera.transform.position).eulerAngles;
            float t = rotationDamping == 0 ? 1f : Mathf.Clamp01(rotationDamping * TimeSmoother.instance.SmoothDeltaTime());
            angles.y += Outside(look.y + xOffset - angles.y, xDeadzone * targetCamera.fieldOfView) * t;
            angles.x += Outside(look.x + yOffset - angles.x, yDeadzone * targetCamera.fieldOfView) * t;
            targetCamera.transform.eulerAngles = new Vector3(angles.x, angles.y, zRotation);
        }

        // The turn, taken the short way round, by its part outside the deadzone.
        static float Outside(float angle, float deadzone)
        {
            angle = Mathf.Repeat(angle + 180f, 360f) - 180f;
            if (Mathf.Abs(angle) <= deadzone)
            {
                return 0f;
            }
            return angle > 0f ? angle - deadzone : angle + deadzone;
        }

        void LateUpdate()
        {
            Interpolate();
        }
    }
}
