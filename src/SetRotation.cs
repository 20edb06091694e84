/*
 * Animates a rotating reflection matrix on a car's body and glass LOD materials. It switches that
 * animation, and the car's wheel rotation, off while the main camera is at least maxAnimDistance
 * away.
 */
using UnityEngine;

public class SetRotation : MonoBehaviour {
	Vector3 direction = new Vector3(1f,0f,0f);
	int speed = 60;
	float currentDistance;
	float speedRatio;
	float timer;

	public bool rotateReflections;
	public bool AutoDisableAnimOverDistance = true;
	public float maxAnimDistance = 100f;
	public Car carScript;

	public Transform bodyLodGroup;
	public Transform glassLodGroup;
	public Renderer[] bodyLodRenderers;
	public Renderer[] glassLodRenderers;

	void Start(){
		    timer = 0f;
		    if (carScript == null)
			    carScript = GetComponent<Car>();
	}

	/// <summary>
	/// checkAnimDistance runs after calculateRotation while rotateReflections is true, and also
	/// while the last check found the car too far, so it turns back on once the car is near again.
	/// </summary>
	void Update (){
		    if (rotateReflections)
			    calculateRotation();
            else if (currentDistance < maxAnimDistance)
                return;
		    if(AutoDisableAnimOverDistance)
			    checkAnimDistance();
	}

	void checkAnimDistance() {
		    currentDistance = Vector3.Distance(MainCam.GetCamera().transform.position,transform.position);
		    if (currentDistance < maxAnimDistance)
		    {
			    rotateReflections = true;			
			    if(carScript)
				    carScript.rotateWeels = true;
		    }
		    else
		    {
			    rotateReflections = false;
			    if(carScript)
				    carScript.rotateWeels = false;
		    }
	}


            private void calculateRotation() {
                // timer grows by 150 degrees per second and is never wrapped; with direction
                // (1,0,0) only the X axis turns, so after 2 s the angle is 300 degrees.
                timer += Time.deltaTime * 150f;                
                Quaternion q = Quaternion.Euler(timer * direction);
                Matrix4x4 m;
                m = new Matrix4x4();
                // Zero translation and unit scale leave a pure rotation, which is written to each
                // material's _Rotation property.
                m.SetTRS(Vector3.zero, q, new Vector3(1f, 1f, 1f));
                rotateAllLods(m);
            }

            private void rotateAllLods(Matrix4x4 m) {
                if(bodyLodRenderers != null)
                {
                    for(int i = 0; i<bodyLodRenderers.Length; i++){
                        // Only visible renderers are updated, and in Unity reading .material gives
                        // each renderer its own material instance.
                        if(bodyLodRenderers[i] != null && bodyLodRenderers[i].isVisible)
                            bodyLodRenderers[i].material.SetMatrix("_Rotation", m);
                    }
                }
                if(glassLodRenderers != null)
                {
                    for(int j = 0; j<glassLodRenderers.Length; j++){
                        if(glassLodRenderers[j] != null && glassLodRenderers[j].isVisible)
                            glassLodRenderers[j].material.SetMatrix("_Rotation", m);
                    }                
                }
            }
}
