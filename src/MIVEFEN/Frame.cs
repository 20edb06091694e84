using System;
using UnityEngine;

namespace MIVEFEN
{
    // One camera set-up that CameraManager applies to its position and rotation controllers.
    [Serializable]
    public class Frame
    {
        public string name;
        public Transform positionTarget;
        public Transform rotationTarget;
        public float fov = 60f;
        public Vector3 distance;
        public Vector3 distanceDamping;
        public float xOffset;
        public float yOffset;
        public float xDeadzone;
        public float yDeadzone;
        public float rotationDamping;
        public Vector3 targetOffset;
        public float zRotation;
    }
}
