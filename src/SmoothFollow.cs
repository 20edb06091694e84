/*
 * Moves this object toward a point offset from the target in the target's rotating frame, then
 * turns it to look at the target, damping both by smoothDeltaTime each LateUpdate.
 */
using UnityEngine;

using Beebyte.Obfuscator;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;			
    public float distance = 10.0f;		
    public float height = 5.0f;		
    public float heightDamping = 2.0f;	
    public float rotationDamping = 3.0f;

    private void LateUpdate() {
        if (!target) return;
        
        // Rotated and subtracted from the target position; with identity rotation, height 5 and
        // distance 10, the goal is 5 above and 10 behind the target.
        Vector3 wantedPosition = new Vector3(0.0f, -height, distance);
        Quaternion wantedRotation = Quaternion.Slerp(transform.rotation, target.rotation, rotationDamping * Time.smoothDeltaTime);
        wantedPosition = wantedRotation * wantedPosition;
        Vector3 currentPosition = target.position - wantedPosition;
        transform.position = Vector3.Lerp(transform.position, currentPosition, heightDamping * Time.smoothDeltaTime);
        
        // Looks at the target using the target's up, so the view rolls with it.
        Quaternion currentRotation = Quaternion.LookRotation(target.position - transform.position, target.transform.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, currentRotation, rotationDamping * Time.smoothDeltaTime);
    }
}
