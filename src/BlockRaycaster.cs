/*
 * Blocks UI clicks by disabling the GraphicRaycaster for the given real-time seconds, so the time
 * scale does not stretch the block.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlockRaycaster : MonoBehaviour
{
	private float time;
	public GraphicRaycaster raycaster;

	public void Block(float t)
	{
		time = t;
		StartCoroutine("BlockCoroutine");
	}

	private IEnumerator BlockCoroutine()
	{
		raycaster.enabled = false;
		yield return new WaitForSecondsRealtime(time);
		raycaster.enabled = true;
		yield break;
	}
}
