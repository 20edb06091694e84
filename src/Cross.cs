/*
 * Shows exactly one variant: RandomVariant deactivates them all, then activates one index chosen
 * from 0..Length-1.
 */
using UnityEngine;


public class Cross : MonoBehaviour {

	public GameObject[] variants;

    public void RandomVariant() {
        for (int i = 0; i < variants.Length; i++)
        {
            variants[i].SetActive(false);
        }

        variants[Random.Range(0,variants.Length)].SetActive(true);
    }
}
