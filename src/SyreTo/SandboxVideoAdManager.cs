/*
 * Singleton that loads remote settings and rotates through ads streamed straight from their URLs,
 * with no local cache. Awake claims Instance, keeps the object across scenes, loads the saved
 * progress and requests the settings. ShowNextVideo takes the entry after the saved id, saves it
 * and tells any active player to refresh. A click opens the store page, raises OnVideoAdClicked
 * and advances.
 */
using UnityEngine;

namespace SyreTo
{
    public class SandboxVideoAdManager : MonoBehaviour
    {
        public string bundleID;
        public SandboxVideoAdRemoteSettingsManager remoteSettingsManager;
        /// <summary>
        /// Set only by the first instance to wake. Later instances log an error and are otherwise
        /// ignored.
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
        /// Stays false when settings fail or come back empty, so ShowNextVideo does nothing in that
        /// case.
        /// </summary>
        private bool isSettingsLoaded;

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
            progressData = ProgressData.Load();
            remoteSettingsManager.LoadSettings(OnSettingsLoaded);
        }

        private void OnSettingsLoaded()
        {
            isSettingsLoaded = true;
            ShowNextVideo();
        }

        public void OnAdClick(SandboxVideAdSetting ad)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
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

        public void ShowNextVideo()
        {
            if (!isSettingsLoaded)
            {
                return;
            }

            // If the saved id is no longer in the list, the ring lookup returns the first entry. A
            // null saved id also starts at the first entry.
            currentSetting = remoteSettingsManager.GetNextSettingAfter(progressData.currentVideoAdId);
            // Null only when the list is empty.
            if (currentSetting == null)
            {
                return;
            }

            progressData.currentVideoAdId = currentSetting.id;
            progressData.Save();

            // Only an active player is found. An inactive one reads CurrentSetting when it is
            // enabled.
            SandboxVideoAdPlayer player = FindObjectOfType<SandboxVideoAdPlayer>();

            if (player)
            {
                player.OnNewItemOnTopInQueue();
            }
        }
    }
}
