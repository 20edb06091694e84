/*
 * A persistent singleton over the connectivity base class. Awake stores the instance, keeps it
 * across scene loads, then initialises and registers the base.
 */
using UnityEngine;
using MIVEFEN.Connectivity;

public class ConnectivityManager : MIVEFEN.Connectivity.Internal.ConnectivityBase
{
	private static ConnectivityManager instance = null;
	public static ConnectivityManager Instance {
		get {
			return instance;
		}
	}
	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		InitInternal();
		Register();
	}

	public bool IsInternetConnected() {
		return base.IsConnected();
	}
}
