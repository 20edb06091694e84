/*
 * Base class for objects that move straight along their forward axis, with layer bit masks built
 * from the two configured layer names.
 */
using UnityEngine;

public class MoveObjectController : MonoBehaviour
{
    protected Vector3 direction;
    protected int wallMask;
    protected int roadMask;
    public Transform rotatePoint;
    public float rayCastLength = 25;
    public string rayCastLayer = "TrackCollider";
    public string rayCastLayerRoad = "TrackColliderRoad";
	// Use this for initialization
	void Start () {
        SetMasks();
    }

    protected void SetMasks()
    {
        wallMask = 1 << LayerMask.NameToLayer(rayCastLayer);
        roadMask = 1 << LayerMask.NameToLayer(rayCastLayerRoad);
    }
	
	/// <summary>
	/// Moves along transform.forward, not the direction field; negative distances move backwards.
	/// </summary>
	public void Move(float distance) {


        transform.position += transform.forward * distance;
    }
}
