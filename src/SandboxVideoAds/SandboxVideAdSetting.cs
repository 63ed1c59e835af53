/*
 * Serializable ad entry: the store ids for each platform, the video file name, the ad id and the
 * priority used for ordering.
 */
using System;

namespace SandboxVideoAds
{
    [Serializable]
    public class SandboxVideAdSetting
    {
        public string android_id;
        public string ios_id;
        public string ios_id_store;
        public string video_name;
        public string id;
        public int priority;
    }
}
