/*
 * Recolours the nitro particles by setting their start colour.
 */
using UnityEngine;

public class NitroPipeScript : MonoBehaviour
{
	public void SetNitroColor(Color color)
	{
		this.particle.startColor = color;
	}

	public ParticleSystem particle;
}
