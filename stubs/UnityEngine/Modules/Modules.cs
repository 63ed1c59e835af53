// Stand-in for Unity's smaller modules: SceneManagement (loads through the engine loop),
// Networking and Video (no network, no video: requests end in an error, nothing is prepared),
// and the namespaces the game imports without using (Assertions, Serialization, Profiling).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As Unity: the scene is loaded at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler { }
    public class DownloadHandlerFile : DownloadHandler { public DownloadHandlerFile(string path) { } }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public UnityWebRequest(string url, string method) { }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;
        public string error { get; private set; }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isNetworkError = true;
            error = "no network";
            return new UnityWebRequestAsyncOperation();
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { Url = 1 }
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public VideoSource source;
        public string url;
        public VideoClip clip;
        public bool isPrepared => false;
        public void Prepare() { }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
    }
}

namespace UnityEngine.Assertions { public static class Assert { } }
namespace UnityEngine.Serialization { public class FormerlySerializedAsAttribute : Attribute { } }
namespace UnityEngine.Profiling { public static class Profiler { } }
