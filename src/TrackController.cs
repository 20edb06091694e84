/*
 * Exposes fixed lateral path limits for the track and clamps offsets into them; the first instance
 * to wake becomes the static instance. TrackCross pairs two transform variants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackController : MonoBehaviour
{

    public static TrackController instance;

    public List<TrackCross> crosses;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public float GetMinOffsetPath()
    {
        return 2;
    }

    public float GetMaxOffsetPath()
    {
        return 13.4f;
    }

    public float GetPathSize()
    {
        return 16.4f;
    }

    public float GetMaxOffset()
    {
        return 11f;
    }

    /// <summary>
    /// Clamps to the path limits, e.g. 15 gives 13.4 and 1 gives 2.
    /// </summary>
    public float ClampOffset(float value)
    {
        return Mathf.Clamp(value, GetMinOffsetPath(), GetMaxOffsetPath());
    }
}

[Serializable]
public class TrackCross
{
    public Transform variant_0;
    public Transform variant_1;  
}
