/*
 * Singleton that ties together remote settings, the video cache and the on-screen player. Awake
 * claims Instance, keeps the object across scenes, loads saved progress and requests the settings.
 * When they arrive, it hands the ad list to the cache and picks an ad. ShowNextVideo walks the
 * ring from the last saved id to the first ad with a cached video, saves that id and tells any
 * active player to refresh. A click opens the ad's store page, raises OnVideoAdClicked and moves
 * on to the next ad.
 */
using UnityEngine;

namespace SandboxVideoAds
{
    public class SandboxVideoAdManager : MonoBehaviour
    {
        public string bundleID;
        public SandboxVideoAdRemoteSettingsManager remoteSettingsManager;
        public SandboxVideoAdCache cache;
        /// <summary>
        /// Set only by the first instance to wake. A second instance only logs an error, stays in
        /// the scene and is never used.
        /// </summary>
        public static SandboxVideoAdManager Instance { get; private set; }

        private const string ITUNES_PATH = "https://itunes.apple.com/app/id";
        private const string PLAY_PATH = "https://play.google.com/store/apps/details?id=";

        public delegate void VideoAdClicked(string id);

        public static event VideoAdClicked OnVideoAdClicked;

        private SandboxVideAdSetting currentSetting;
        public SandboxVideAdSetting CurrentSetting { get { return currentSetting; } }

        private ProgressData progressData;

        /// <summary>
        /// Stays false if the settings request fails or yields an empty list, and then
        /// ShowNextVideo always returns at once.
        /// </summary>
        private bool isSettingsLoaded;

        public string GetCurrentVideoLocalUri()
        {
            // Needs an ad to have been chosen first, because currentSetting is null until
            // ShowNextVideo succeeds.
            return cache.GetLocalVideoUri(currentSetting.video_name);
        }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                LoadAdSettings();
            }
            else
            {
                Debug.LogError("There are more than one SandboxAdManager instances!");
            }
        }

        private void LoadAdSettings()
        {
            // Progress is read before the request so the saved id is ready by the time the
            // callback fires.
            progressData = ProgressData.Load();
            remoteSettingsManager.LoadSettings(OnSettingsLoaded);
        }

        private void OnSettingsLoaded()
        {
            isSettingsLoaded = true;
            // Downloads run asynchronously. If no video is cached yet, the call below returns
            // without choosing an ad.
            cache.Init(remoteSettingsManager.adsList, OnNewVideoDownloaded);
            ShowNextVideo();
        }

        public void OnAdClick(SandboxVideAdSetting ad)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
               // The App Store link uses ios_id_store, while the Play link uses android_id as the
               // package name.
               Application.OpenURL(ITUNES_PATH + ad.ios_id_store);
            }
            else
            {
                Application.OpenURL(PLAY_PATH + ad.android_id);
            }

            if (OnVideoAdClicked != null)
            {
                OnVideoAdClicked(ad.id);
            }

            ShowNextVideo();
        }

        private void OnNewVideoDownloaded()
        {
            
        }

        public void ShowNextVideo()
        {
            if (!isSettingsLoaded)
            {
                return;
            }

            if (!cache.HasAvailableVideos())
            {
                return;
            }

            Debug.Log("ShowNextVideo() has available");

            SandboxVideAdSetting ad = null;
            string localPath = null;
            // Example: queue [A,B,C], saved id A, only C cached. Pass 0 returns B, which has no
            // file, so previousId becomes B. Pass 1 returns C, which has a path, and the loop
            // breaks.
            string previousId = progressData.currentVideoAdId;

            // At most one pass over the queue, so this cannot spin forever even when every id
            // cycles back to the start. The first ad after the current one with a cached video wins.
            for (int i = 0, n = remoteSettingsManager.adsList.Count; i < n; i++)
            {
                ad = remoteSettingsManager.GetNextSettingAfter(previousId);
                if (ad == null)
                {
                    break;
                }


                localPath = cache.GetLocalVideoUri(ad.video_name);
                if (localPath != null)
                {
                    break;
                }
                previousId = ad.id;
            }

            // ad can be non-null here while localPath is null if no ad in the pass had a file. The
            // current ad and the saved id then stay unchanged.
            if (ad == null || localPath == null)
            {
                return;
            }

            currentSetting = ad;
            // Saved so the next launch starts after this ad.
            progressData.currentVideoAdId = currentSetting.id;
            progressData.Save();

            // FindObjectOfType skips inactive objects. A hidden player instead picks up
            // CurrentSetting in its own OnEnable.
            SandboxVideoAdPlayer player = FindObjectOfType<SandboxVideoAdPlayer>();

            if (player)
            {
                player.OnNewItemOnTopInQueue();
            }
        }
    }
}
