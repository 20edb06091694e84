/*
 * Persistent Unity component that relays the engine's pause and quit notifications to handlers
 * other code assigns.
 */
using UnityEngine;
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    //Globally called from other scripts
    class PlayFabController : MonoBehaviour
    {
        public Action onApplicationQuit;
        public Action<bool> onApplicationPause;

        private void Awake()
        {
            // Kept across scene loads so callbacks keep firing all session.
            DontDestroyOnLoad(gameObject);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (onApplicationPause != null)
                onApplicationPause(pauseStatus);
        }

        void OnApplicationQuit()
        {
            if (onApplicationQuit != null)
                onApplicationQuit();
        }
    }
}
