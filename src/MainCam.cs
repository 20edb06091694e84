/*
 * Gives global access to a camera through a static instance set in Awake. It falls back to
 * Camera.main when no instance or camera is set.
 */
using UnityEngine;

public class MainCam : MonoBehaviour
{
    public static MainCam instance;

    public static Camera GetCamera()
    {
        if (instance == null)
            return Camera.main;

        if (instance.cam != null)
            return instance.cam;

        return Camera.main;
    }

    public Camera cam;

    private void Awake()
    {
        // The last MainCam to awake replaces any earlier one.
        instance = this;

        if (cam == null)
        {
            // Uses the Camera on the same object when none is assigned.
            cam = GetComponent<Camera>();
        }
    }

    public void EnableCamera()
    {
        cam.enabled = true;
    }
    public void DisableCamera()
    {
        cam.enabled = false;
    }
}
