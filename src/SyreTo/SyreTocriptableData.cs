/*
 * Defines an asset type listing promoted games, each with a bundle identifier, a video clip and
 * per-platform store links, which SandboxAdManager reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace SyreTo
{
    [CreateAssetMenu(fileName ="AdData", menuName ="SyreTo/AdData", order =1)]
    public class SyreTocriptableData : ScriptableObject
    {
        public List<SandboxAdData> adData;
    }

    [System.Serializable]
    public class SandboxAdData
    {
        public string gameName;
        public string bundleID;
        public VideoClip video;
        public string iosUrl;
        public string androidUrl;
    }
}
