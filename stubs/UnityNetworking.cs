// Stand-in for Unity's networking (UnityEngine.Networking.UnityWebRequest): reads file:// and http:// URLs for real.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient ();
        string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler ();

        public static UnityWebRequest Get (string uri) { return new UnityWebRequest { url = uri }; }

        /// <summary>
        /// Unlike Unity, which sends asynchronously, this stub fetches the URL synchronously,
        /// blocking the caller, and returns an already-finished operation.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest ()
        {
            try {
                var uri = new Uri (url);
                downloadHandler.text = uri.IsFile ? File.ReadAllText (uri.LocalPath) : client.GetStringAsync (uri).Result;
            } catch (Exception e) {
                error = (e.InnerException ?? e).Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose () { }
    }
}
