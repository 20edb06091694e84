using UnityEngine;

public class ParticlePosition : MonoBehaviour {

    public Transform button;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the button's world position and rotation every frame so the particles follow it.
        gameObject.transform.position = button.position;
        gameObject.transform.rotation = button.rotation;
    }
}
