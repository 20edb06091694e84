/*
 * Gives static code a place to run coroutines. The static constructor creates one GameObject with
 * this component and keeps it across scene loads. StartCoro, StartCoroWithCallback and StopCoro
 * forward to it, returning null or doing nothing if it has been destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class StaticCoroutineAnchor : MonoBehaviour {
	public static StaticCoroutineAnchor instance;

	/// <summary>
	/// Runs once, on the first use of the class, so the anchor exists before any static call.
	/// </summary>
	static StaticCoroutineAnchor() {
		instance = SpawnScriptInstance<StaticCoroutineAnchor>(null);
		DontDestroyOnLoad(instance.gameObject);
	}

	public void SetParent(Transform parent) {
		transform.parent = parent;
	}

	public static Coroutine StartCoro(IEnumerator coro) {
		if(instance) {
			return instance.StartCoroutine(coro);
		}
		return null;
	}

	public static Coroutine StartCoroWithCallback(IEnumerator coro, Action onComplete) {
		if(instance) {
			return instance.StartCoroutine(instance.CoroutineWithCallback(coro, onComplete));
		}
		return null;
	}

	/// <summary>
	/// The callback runs only after the inner coroutine ends. If it is stopped, or OnDestroy stops
	/// everything, the callback never runs.
	/// </summary>
	private IEnumerator CoroutineWithCallback(IEnumerator coro, Action onComplete) {
		yield return StartCoroutine(coro);
		if(onComplete != null) {
			onComplete();
		}
	}

	public static void StopCoro(Coroutine coro) {
		if(instance && coro != null) {
			instance.StopCoroutine(coro);
		}
	}

	private void OnDestroy() {
		StopAllCoroutines();
	}

	public static T SpawnScriptInstance<T>(Transform anchor) where T : Component {
		// The GameObject is named after the type's full name, and a null anchor leaves it at the
		// root.
		var go = new GameObject(typeof(T).ToString());
		go.transform.parent = anchor;
		return go.AddComponent<T>();
	}
}
