// Stand-in for the Unity engine (not rebuilt): the web request, which here reads file:// URIs only,
// as the game's scripts use it for streaming assets and the data folder.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        readonly string uri;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        /// <summary>Null unless the request failed.</summary>
        public string error { get; private set; }

        UnityWebRequest(string uri) { this.uri = uri; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try { downloadHandler.data = File.ReadAllBytes(new Uri(uri).LocalPath); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { error = e.Message; }
            return new UnityWebRequestAsyncOperation { progress = 1, isDone = true };
        }
    }
}
