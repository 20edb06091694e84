using UnityEngine;

namespace MIVEFEN
{
    // Moves targetCamera after target; Interpolate runs one step.
    public abstract class CameraController : MonoBehaviour
    {
        public Transform target;
        public Camera targetCamera;

        public abstract void Interpolate();
    }
}
