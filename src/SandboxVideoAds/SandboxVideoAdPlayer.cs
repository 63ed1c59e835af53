/*
 * UI panel that plays the manager's current ad from its cached file and makes the panel clickable.
 * UpdateState runs on enable and whenever the manager picks a new ad. It hides the panel when
 * there is no manager or no ad, and otherwise loads the local file into the VideoPlayer. A new URL
 * is prepared and played once preparation completes, while the same URL plays at once. Disabling
 * pauses playback, detaches the pending handler and hides the panel.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace SandboxVideoAds
{
    public class SandboxVideoAdPlayer : MonoBehaviour
    {
        private VideoPlayer _videoPlayer;
        private CanvasGroup _canvasGroup;
        private Button _button;
        private SandboxVideAdSetting _adData;
        private Animator _animator;

        /// <summary>
        /// VideoPlayer, CanvasGroup, Button and Animator must all sit on this GameObject, because
        /// each is fetched with GetComponent once here.
        /// </summary>
        void Awake()
        {
            _videoPlayer = GetComponent<VideoPlayer>();
            _canvasGroup = GetComponent<CanvasGroup>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnAdClick);
            _animator = GetComponent<Animator>();

            // Url source lets the player take a local file path from the cache.
            _videoPlayer.source = VideoSource.Url;
        }

        public void OnAdClick()
        {
            SandboxVideoAdManager.Instance.OnAdClick(_adData);
        }

        private void OnEnable()
        {
            UpdateState();
        }

        public void OnNewItemOnTopInQueue()
        {
            UpdateState();
        }

        public void UpdateState()
        {
            if (SandboxVideoAdManager.Instance == null)
            {
                //hide / nothing to show
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                return;
            }

            if (_adData != SandboxVideoAdManager.Instance.CurrentSetting)
            {
                _adData = SandboxVideoAdManager.Instance.CurrentSetting;
            }

            if (_adData == null)
            {
                //hide / nothing to show
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                return;
            }

            // The manager resolves this from its CurrentSetting, which _adData was just set to, so
            // it is the same ad.
            var localPath = SandboxVideoAdManager.Instance.GetCurrentVideoLocalUri();
            // When the file is missing, the panel is left in whatever state it already had.
            if (!string.IsNullOrEmpty(localPath))
            {
                PrepareVideo(localPath);
            }
        }

        void PrepareVideo(string localPath)
        {
            // A repeat of the same URL skips preparation and calls PlayVideo directly. The source
            // argument is not used there.
            if (_videoPlayer.url != localPath)
            {
                _videoPlayer.url = localPath;
                
                _videoPlayer.Prepare();
                // Handler is attached once, after Prepare() is called, and removed in OnDisable, so a
                // panel disabled mid-prepare does not play later.
                _videoPlayer.prepareCompleted -= PlayVideo;
                _videoPlayer.prepareCompleted += PlayVideo;
            }
            else
            {
                PlayVideo(null);
            }
        }

        void PlayVideo(VideoPlayer source)
        {
            _videoPlayer.Play();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            // Restarts the ShowAd state on layer 0 from normalized time 0, so the intro plays
            // again for each ad.
            _animator.Play("ShowAd", 0, 0);
        }

        private void OnDisable()
        {
            _videoPlayer.Pause();
            _videoPlayer.prepareCompleted -= PlayVideo;
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
        }
    }
}
