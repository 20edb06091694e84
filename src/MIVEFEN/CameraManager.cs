/*
 * Drives a follow camera through a list of preset frames, each holding a target, field of view,
 * distance, damping and rotation settings. SetFrame copies the chosen frame into the position and
 * rotation controllers, and the public methods choose frames by name, by index or by stepping with
 * wrap-around. Taps and the Skill_1 skill push a z offset toward -zoffsetMax, and each Update
 * moves the camera's z distance by that offset, widens the field of view and lets the offset ease
 * back to 0. Timing comes from TimeSmoother.instance, which must exist before Update runs.
 */
using UnityEngine;

namespace MIVEFEN
{
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last-awakened CameraManager is the one other scripts reach.
        /// </summary>
        public static CameraManager instance;

        public CameraRotationController rotationController;
        public CameraPositionController positionController;

        public Frame[] frames;
        /// <summary>
        /// Index into frames; Update reads frames[activeFrame] every frame.
        /// </summary>
        private int activeFrame;

        private float timeSinceTap = 0.0f;

        public float timeAfterTap;
        public float zoffset = 0.0f;
        public float zoffsetFacetor;
        public float zoffsetMax;
        public AnimationCurve zoffsetCurve;

        public float maxFOV;
        public AnimationCurve fovCurve;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            if(frames.Length > 0)
            {
                SetFrame(0);
            }
        }

        /// <summary>
        /// Callers check the index before calling this, apart from NextFrame and PrevFrame, which
        /// wrap it themselves.
        /// </summary>
        void SetFrame(int index)
        {
            this.activeFrame = index;

            if(positionController != null && frames[activeFrame].positionTarget != null)
            {
                positionController.target = frames[activeFrame].positionTarget;
                positionController.targetCamera.fieldOfView = frames[activeFrame].fov;

                // Applied only when a position target exists, so a frame without one keeps the
                // previous distance and damping.
                OverridePositionSettings(frames[activeFrame]);
            }

            if(rotationController != null)
            {
                if (frames[activeFrame].rotationTarget != null)
                {
                    rotationController.target = frames[activeFrame].rotationTarget;
                }
                // Field of view is set even when the frame has no rotation target, but SetTapFOV
                // overwrites it on the next Update.
                rotationController.targetCamera.fieldOfView = frames[activeFrame].fov;

                OverrideRotationSettings(frames[activeFrame]);
            }
        }

        void OverridePositionSettings(Frame frame)
        {
            this.positionController.distance = frame.distance;
            this.positionController.distanceDamping = frame.distanceDamping;
        }

        void OverrideRotationSettings(Frame frame)
        {
            this.rotationController.xOffset = frame.xOffset;
            this.rotationController.yOffset = frame.yOffset;

            // Frame deadzones are divided by 100, so a frame value of 50 reaches the controller as
            // 0.5.
            this.rotationController.xDeadzone = frame.xDeadzone * 0.01f;
            this.rotationController.yDeadzone = frame.yDeadzone * 0.01f;

            this.rotationController.rotationDamping = frame.rotationDamping;
            this.rotationController.targetOffset = frame.targetOffset;

            this.rotationController.zRotation = frame.zRotation;
        }

        /// <summary>
        /// The loop does not stop at a match, so with duplicate names the last matching frame wins;
        /// no match leaves the frame unchanged.
        /// </summary>
        public void SetActiveFrame(string name)
        {
            for(int i = 0; i < this.frames.Length; ++i)
            {
                if(this.frames[i].name == name)
                {
                    SetFrame(i);
                }
            }
        }

        public void SetActiveFrame(int index)
        {
            // Out-of-range indices are ignored rather than clamped.
            if (index < 0 ||
                index >= this.frames.Length)
            {
                return;
            }

            SetFrame(index);
        }

        public void NextFrame()
        {
            activeFrame++;

            if (activeFrame >= frames.Length)
            {
                activeFrame = 0;
            }

            SetFrame(activeFrame);
        }

        public void PrevFrame()
        {
            activeFrame--;

            if (activeFrame < 0)
            {
                activeFrame = frames.Length - 1;
            }

            SetFrame(activeFrame);
        }

        public int GetFrameCount()
        {
            return this.frames.Length;
        }

        public int GetActiveFrame()
        {
            return this.activeFrame;
        }

        void Update()
        {
            this.SetTapFOV();

            // While the skill is active the offset is pinned at full depth every frame, overriding
            // the ease-back below.
            if (SkillsManager.GetSkillActive(SkillID.Skill_1) || SkillsManager.GetSkillAdActive(SkillID.Skill_1))
            {
                this.zoffset = -this.zoffsetMax;
            }

            Vector3 distance = this.positionController.distance;
            // Built from the frame's own z rather than the current distance, so the offset never
            // accumulates into distance.z.
            distance.z = frames[this.activeFrame].distance.z + this.zoffset;
            this.positionController.distance = distance;

            this.timeSinceTap += TimeSmoother.instance.SmoothDeltaTime();

            // The curve is sampled at offset depth from 0 to 1. Example: zoffset -1.5 with
            // zoffsetMax 3 samples the curve at 0.5, and the offset then rises by deltaTime *
            // timeAfterTap * curve(0.5).
            float value = this.zoffsetCurve.Evaluate(Mathf.Abs(this.zoffset) / this.zoffsetMax);
            this.zoffset += TimeSmoother.instance.SmoothDeltaTime() * this.timeAfterTap * value;

            // Clamping at 0 keeps the ease-back from overshooting to a positive offset.
            if (this.zoffset > 0.0f)
            {
                this.zoffset = 0.0f;
            }
        }

        public void ResetTapTime()
        {
            this.timeSinceTap = 0.0f;
        }

        public void AddTapOffset()
        {
            // Example: with zoffsetFacetor 1 and zoffsetMax 3, three taps reach -3 and a fourth
            // stays at -3.
            this.zoffset -= this.zoffsetFacetor;

            if (this.zoffset < -this.zoffsetMax)
            {
                this.zoffset = -this.zoffsetMax;
            }
        }

        void SetTapFOV()
        {
            float value = this.fovCurve.Evaluate(Mathf.Abs(this.zoffset) / this.zoffsetMax);
            // A curve value of 0 gives the frame's own fov and 1 gives maxFOV; values outside 0 to
            // 1 are clamped by Mathf.Lerp.
            float result = Mathf.Lerp(frames[this.activeFrame].fov, this.maxFOV, value);

            this.positionController.targetCamera.fieldOfView = result;
        }
    }
}
