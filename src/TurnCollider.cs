/*
 * A component carrying a TurnDirection value that is set in the inspector.
 */
using UnityEngine;

public class TurnCollider : MonoBehaviour {

    public TurnDirection turnDirection;

}
