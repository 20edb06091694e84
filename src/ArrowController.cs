/*
 * Rotates a gauge needle between the start and end angles for nitro 0 to 100, and at 100 or above
 * eases it toward the nitro rotation.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour{

    public Transform arrowRoot;
    public Transform startRotation;
    public Transform endRotation;
    public Transform nitroRotation;

    public void UpdateArrow(float nitroAmount)
    {
        if(nitroAmount < 100)
        {
            // LerpAngle takes the shortest way round, so 50 puts the needle halfway.
            float ang = Mathf.LerpAngle(startRotation.rotation.eulerAngles.z, endRotation.rotation.eulerAngles.z, nitroAmount / 100f);
            arrowRoot.transform.rotation = Quaternion.Euler(new Vector3(0, 0, ang));
        }
        else
        {
            // Each call covers 60% of the remaining turn, so repeated calls settle on the nitro
            // rotation.
            arrowRoot.transform.rotation = Quaternion.Lerp(arrowRoot.transform.rotation, nitroRotation.rotation, 0.6f);
        }
    }
}
