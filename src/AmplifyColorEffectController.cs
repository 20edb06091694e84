/*
 * A lazily created singleton that holds a colour-grading effect, two lookup textures and blend
 * tuning values. Its NitroAmplify coroutine sets the effect's blend amount from nitroCurve every
 * frame.
 */
using System.Collections;

using UnityEngine;

public class AmplifyColorEffectController : MonoBehaviour {
	private static AmplifyColorEffectController instance;
	public static AmplifyColorEffectController Instance {
		get {
			// If no scene copy exists, reading Instance creates a GameObject carrying the
			// component, so the getter does not return null.
			if (instance == null) {
				GameObject go = new GameObject ("AmplifyColorEffectController");
				instance = go.AddComponent<AmplifyColorEffectController> ();
			}
			return instance;
		}
		set { instance = value; }
	}

	public AmplifyColorEffect amlifyColorEffect;
	public Texture tapLUT;
	public Texture nitroLUT;

	[Range (0f, 1f)]
	public float stepOnTap = 0.3f;

	[Range (0f, 1f)]
	public float stepWithoutTap = 0.01f;

	public AnimationCurve nitroCurve;

	void Awake () {
		// A later duplicate destroys its own GameObject, so the first instance is kept.
		if (instance == null || instance == this) {
			instance = this;
		} else {
			DestroyImmediate (gameObject);
			return;
		}
	}

	public void AddBlend () {
	}

	public void SubBlend () {
	}

	public void StartNitro () {
	}

	public void StopNitro () {
	}

	IEnumerator NitroAmplify () {
		float t = 0;
		while (true) {
			amlifyColorEffect.BlendAmount = nitroCurve.Evaluate (t);
			yield return null;
			t = t + Time.deltaTime;
			// Time wraps to 0 once it passes 1, so the curve's 0..1 span replays continuously.
			if (t > 1)
				t = 0;
		}
	}

}
