/*
 * Holds an inspector-assigned array of Cross components.
 */
using UnityEngine;

public class CrossController : MonoBehaviour
{
	public Cross[] cossses;
}
