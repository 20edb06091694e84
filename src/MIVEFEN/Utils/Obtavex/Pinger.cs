/*
 * Keeps one shared connectivity status: Instance finds or creates a single Pinger, and reading
 * IsConnected starts, once, an endless coroutine that requests a fixed web address, stores
 * Connected or NotConnected in a static field and raises onPing with the result.
 */
using UnityEngine;
using System.Collections;

namespace MIVEFEN.Utils.Obtavex
{
	public enum EPingReturnType
	{
		NotSet,
		Connected,
		NotConnected
	}
	
	public class Pinger : MonoBehaviour 
	{
		public static event System.Action<EPingReturnType> onPing;
		
		protected Coroutine worker;

        /// <summary>
        /// Static, so every reader sees the latest result; it stays NotSet until the first request
        /// finishes.
        /// </summary>
        private static EPingReturnType _isConnected;

        private static Pinger _instance = null;

        public static Pinger Instance
        {
            get
            {
                // Unity reports a destroyed component as null, so a destroyed Pinger is replaced
                // by a found or newly created one.
                if(_instance == null)
                {
                    _instance = FindObjectOfType<Pinger>();

                    if(_instance == null)
                    {
                        GameObject GO = new GameObject("Pinger(generated)");

                        _instance = GO.AddComponent<Pinger>();

                        return _instance;
                    }
                }

                return _instance;
            }
        }

        public static EPingReturnType IsConnected
        {
            get
            {
                // Reading starts polling when no worker is recorded. The first read returns NotSet
                // because the request has not completed.
                if (Instance.worker == null)
                {
                    Instance.worker = Instance.StartCoroutine(Instance.PingMe());
                }

                return _isConnected;
            }
        }

        IEnumerator PingMe()
        {
            while (true)
            {
                WWW www = new WWW("http://google.com");

                while (!www.isDone)
                {
                    yield return null;
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    _isConnected = EPingReturnType.Connected;
                }
                else
                {
                    _isConnected = EPingReturnType.NotConnected;
                }

                if (Pinger.onPing != null)
                {
                    Pinger.onPing(_isConnected);
                }

                // The wait starts only after each request finishes, so polls are spaced by the
                // request time plus 5 s.
                yield return new WaitForSeconds(5f);
            }
        }
	}
}
