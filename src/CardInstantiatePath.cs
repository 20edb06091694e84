/*
 * References a spawned card's Animator and the transform its visual is parented under.
 */
using UnityEngine;

public class CardInstantiatePath : MonoBehaviour {
    public Animator animatorComponent;
    public Transform cardHolder;
}
