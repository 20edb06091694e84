// Stand-in for Unity's WWW and UnityEngine.Networking.UnityWebRequest: these machines are offline, so every request sent ends on a later frame with an error.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public readonly string url;
        public bool isDone;
        public string error;
        public string text = "";
        public Texture2D texture;

        public WWW(string url)
        {
            this.url = url;
            Host.Later(() => { error = "Cannot resolve destination host"; isDone = true; });
        }

        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Empty in this stub, so the error still lands later, unlike Unity, whose Dispose aborts
        /// the request.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public readonly string url;
        public bool isDone;
        public string error;

        public UnityWebRequest(string url) { this.url = url; }

        /// <summary>
        /// Only the url is set in this stub, unlike Unity, which also attaches a download buffer.
        /// </summary>
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Host.Later(() => { error = "Cannot resolve destination host"; isDone = true; op.Complete(); });
            return op;
        }

        public string GetResponseHeader(string name) { return null; }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
