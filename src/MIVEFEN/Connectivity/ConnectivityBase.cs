/*
 * Polls Unity's internet reachability once per real second and raises a static event on each
 * change. InitInternal records the starting state, and Register starts the polling coroutine.
 * Without InitInternal the state starts false, so an online start reports a connection on the
 * first tick.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivityBase : MonoBehaviour
    {
        // true when the connection came back, false when it was lost.
        public static event Action<bool> onNetworkStateChangeEvent;

        private bool connected;

        protected void InitInternal()
        {
            connected = IsConnected();
        }

        protected void Register()
        {
            StartCoroutine(WatchNetworkState());
        }

        protected bool IsConnected()
        {
            // Carrier data and local network both count; this does not show that any server
            // answers.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        private IEnumerator WatchNetworkState()
        {
            while (true)
            {
                // A realtime wait keeps polling while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(1f);
                if (IsConnected() != connected)
                {
                    // Flipping the bool is enough, since the new state just differed from it.
                    connected = !connected;
                    if (onNetworkStateChangeEvent != null)
                    {
                        onNetworkStateChangeEvent(connected);
                    }
                }
            }
        }
    }
}
