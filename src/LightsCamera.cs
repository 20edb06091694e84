/*
 * Switches the lights passed to SetLights off before this camera culls and back on after it
 * renders, so only this camera's view leaves them out.
 */
using UnityEngine;

public class LightsCamera : MonoBehaviour
{
	Light[] lights;
	int lenght;
	public bool lightCullEnable = true;

	public void SetLights (Light[] l)
	{
		lenght = l.Length;
		lights = l;
	}

	void OnPreCull ()
	{
		if (!lightCullEnable)
			return;

		for (int a = 0; a < lenght; a++) {
			lights [a].enabled = false;
		}
	}

	void OnPostRender ()
	{
		if (!lightCullEnable)
			return;

		for (int a = 0; a < lenght; a++) {
			lights [a].enabled = true;
		}
	}

}
