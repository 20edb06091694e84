/*
 * Counts up by fixedDeltaTime every frame and shows the total in a Text; Reset zeroes it.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using  Beebyte.Obfuscator;

public class Timer : MonoBehaviour {

    public Text text;
	private float time;

	private void Update() {
		time += Time.fixedDeltaTime;
		text.text = time.ToString();
	}

	public void Reset() {
		time = 0;
	}

	[SkipRename]
	public void Test() {
		StartCoroutine(Test2());
		// Starts the same empty coroutine twice, once by reference and once by name.
		StartCoroutine("Test2");
	}

	private IEnumerator Test2() {
		yield return null;
	}
}
