/*
 * Moves the camera toward the target's position plus a per-axis distance, easing each axis on its
 * own in LateUpdate so the target has already moved this frame. Each axis lerps by its damping
 * times the smoothed delta time; a damping of 0 places that axis at the goal exactly, and
 * ForceChange snaps all three axes at once.
 */
using UnityEngine;

namespace MIVEFEN
{
    public class CameraPositionController : CameraController
    {
        public Vector3 distance;
        [HideInInspector]
        public Vector3 distanceDamping; //damping for each axis

        public override void Interpolate()
        {
            float deltaTime = TimeSmoother.instance.SmoothDeltaTime();

            float x;

            // Within 0.01 of the goal the rate becomes 50 * deltaTime, which settles the last
            // fraction quickly instead of creeping toward it. Example: camera x 0, goal 10,
            // damping 5, deltaTime 0.02 gives t = 0.1 and x = 1.
            if (Mathf.Abs((target.position.x + distance.x) - targetCamera.transform.position.x) < 0.01f)
            {
                x = Mathf.Lerp(targetCamera.transform.position.x, target.position.x + distance.x, 50f * deltaTime);
            }
            else
            {
                x = Mathf.Lerp(targetCamera.transform.position.x, target.position.x + distance.x, distanceDamping.x * deltaTime);
            }

            // Checked after the lerp so zero damping always wins and the axis follows rigidly.
            if (distanceDamping.x == 0)
            {
                x = target.position.x + distance.x;
            }


            float y;

            if (Mathf.Abs((target.position.y + distance.y) - targetCamera.transform.position.y) < 0.01f)
            {
                y = Mathf.Lerp(targetCamera.transform.position.y, target.position.y + distance.y, 50f * deltaTime);
            }
            else
            {
                y = Mathf.Lerp(targetCamera.transform.position.y, target.position.y + distance.y, distanceDamping.y * deltaTime);
            }

            if (distanceDamping.y == 0)
            {
                y = target.position.y + distance.y;
            }


            float z;

            if (Mathf.Abs((target.position.z + distance.z) - targetCamera.transform.position.z) < 0.01f)
            {
                z = Mathf.Lerp(targetCamera.transform.position.z, target.position.z + distance.z, 50f * deltaTime);
            }
            else
            {
                z = Mathf.Lerp(targetCamera.transform.position.z, target.position.z + distance.z, distanceDamping.z * deltaTime);
            }

            if (distanceDamping.z == 0)
            {
                z = target.position.z + distance.z;
            }


            targetCamera.transform.position = new Vector3(x, y, z);
        }

        public void ForceChange()
        {
            // Skips damping entirely, for cuts where easing would show the camera sliding.
            targetCamera.transform.position = new Vector3(target.position.x + distance.x, target.position.y + distance.y, target.position.z + distance.z);
        }

        void LateUpdate()
        {
            Interpolate();
        }
    }
}
