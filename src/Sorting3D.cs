/*
 * Applies order as its renderer's sorting order on Start, and Reset fills in the renderer from the
 * same object.
 */
using UnityEngine;

public class Sorting3D : MonoBehaviour {
    public Renderer r;

    public int order;

    void Start() {
        r.sortingOrder = order;
    }

    void Reset() {
        r = GetComponent<Renderer>();
    }
}
