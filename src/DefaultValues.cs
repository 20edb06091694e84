/*
 * Does nothing at runtime, because Start and Update are both empty.
 */
using UnityEngine;

public class DefaultValues : MonoBehaviour {
    private void Start() { }

    private void Update() { }
}
