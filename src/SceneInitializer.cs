/*
 * A scene singleton that sets every listed camera's eventMask to 0 in Awake, so those cameras send
 * no mouse events. SetLights forwards a light array to each LightsCamera.
 */
using UnityEngine;

public class SceneInitializer : MonoBehaviour
{
    public LightsCamera[] lightsCamera;

    public static SceneInitializer instance;
    public Camera[] allCamera;

    void Awake()
    {
        instance = this;
        for (int i = 0; i < allCamera.Length; i++)
        {
            allCamera[i].eventMask = 0;
        }
    }

    public void SetLights(Light[] l) {
        for (int i = 0; i < lightsCamera.Length; i++)
        {
            lightsCamera[i].SetLights(l);
        }
    }


    
}
