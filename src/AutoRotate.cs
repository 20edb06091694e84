using UnityEngine;


public class AutoRotate : MonoBehaviour {
    float rot = -90;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 0.2 degrees per frame starting from -90, so the speed follows the frame rate.
        rot += 0.2f;
        transform.eulerAngles = new Vector3(0, rot, 0);
	}
}
