/*
 * Forwards each touch that begins inside btnSize, measured in cam's viewport coordinates, to the
 * named method on controller through Invoke with no delay.
 */
using UnityEngine;
using System;

public class ButtonScript : MonoBehaviour{
    public MonoBehaviour controller;
    public String methodName;
    public Rect btnSize;
    public Camera cam;

	void Update ()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && btnSize.Contains(cam.ScreenToViewportPoint(touch.position)))
            {
                controller.Invoke(methodName, 0);
            }
        }
	}
}
