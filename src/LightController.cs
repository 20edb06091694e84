/*
 * Sets the sun's local rotation from per-car angle lists, using rotationsBack when the active
 * camera frame is 0 and rotationsFront otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightController : MonoBehaviour
{
    public Transform sun;
    public List<Vector3> rotationsBack;
    public List<Vector3> rotationsFront;

    public LightController()
    {        
    }

    public void Init(Transform sun)
    {
        this.sun = sun;
        setLightRotation();
    }

    public void setLightRotation()
    {
        int camera = MIVEFEN.CameraManager.instance.GetActiveFrame();
        // The ID is shifted down by one, so ID 1 reads entry 0. If either list is too short for
        // that entry, or sun is unset, the rotation stays as it is.
        int car = CarManager.Instance.GetCurrentCarID() - 1;
        if (rotationsBack.Count <= car || rotationsFront.Count <= car || sun == null)
            return;
        if (camera == 0)
        {
            sun.localRotation = Quaternion.Euler(rotationsBack[car]);
        }
        else
        {
            sun.localRotation = Quaternion.Euler(rotationsFront[car]);
        }
    }
}
