/*
 * Strips the Rigidbody and Collider from its object at start, then destroys this component. Its
 * two coroutines fade the renderer's _Color and _Reflection over timeDelay seconds. One goes from
 * baseColor and baseRefStr toward baseChangeColor, using that colour's alpha as the reflection
 * strength, and the other goes back.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnTriggerColorChange : MonoBehaviour
{
	private void Start()
	{
		Rigidbody ownRigidbody = base.GetComponent<Rigidbody>();
		if (ownRigidbody)
		{
			UnityEngine.Object.Destroy(ownRigidbody);
		}
		Collider ownCollider = base.GetComponent<Collider>();
		if (ownCollider)
		{
			UnityEngine.Object.Destroy(ownCollider);
		}
		UnityEngine.Object.Destroy(this);
	}

	private IEnumerator ChangeColor()
	{
		float timeTaken = 0f;
		while (timeTaken < this.timeDelay)
		{
			// Example: with timeDelay 2, after 1 second the colour is halfway between the two, and
			// the reflection is halfway from baseRefStr to baseChangeColor's alpha.
			Color currentColor = Color.Lerp(this.baseColor, this.baseChangeColor, timeTaken / this.timeDelay);
			float currentReflection = Mathf.Lerp(this.baseRefStr, this.baseChangeColor.a, timeTaken / this.timeDelay);
			// rend.material gives this renderer its own material instance, so other renderers that
			// share the material are left unchanged.
			this.rend.material.SetColor("_Color", currentColor);
			this.rend.material.SetFloat("_Reflection", currentReflection);
			timeTaken += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	private IEnumerator ReverseColor()
	{
		float timeTaken = 0f;
		while (timeTaken < this.timeDelay)
		{
			Color currentColor = Color.Lerp(this.baseChangeColor, this.baseColor, timeTaken / this.timeDelay);
			float currentReflection = Mathf.Lerp(this.baseChangeColor.a, this.baseRefStr, timeTaken / this.timeDelay);
			this.rend.material.SetColor("_Color", currentColor);
			this.rend.material.SetFloat("_Reflection", currentReflection);
			timeTaken += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	public Renderer rend;

	private Color baseColor;

	private Color baseChangeColor;

	public float timeDelay;

	private float baseRefStr;
}
