/*
 * Sets the lamp object's world rotation to one of the Euler angle presets in rots, chosen by
 * index; an index outside rots throws.
 */
using UnityEngine;

public class SunDirectionScript : MonoBehaviour {

    public GameObject lamp;
    private Vector3 lightRotation;

    public Vector3[] rots;

    public void Set(int index)
    {
        lightRotation = rots[index];
        lamp.transform.eulerAngles = lightRotation;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
}
