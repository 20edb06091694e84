/*
 * Component that links a collider object to a PlayerCarController through a public field.
 */
using UnityEngine;

public class CarCollider : MonoBehaviour {
    public PlayerCarController playerController;

    void OnTriggerEnter(Collider other)
    {
       
    }
}
