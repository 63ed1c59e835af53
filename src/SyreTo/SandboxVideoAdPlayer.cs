/*
 * Panel that streams the manager's current ad from the settings base URL plus the video name. It
 * waits until the player is prepared before fading in and playing the intro animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace SyreTo
{
    public class SandboxVideoAdPlayer : MonoBehaviour
    {
        private VideoPlayer _videoPlayer;
        private CanvasGroup _canvasGroup;
        private Button _button;
        private SandboxVideAdSetting _adData;
        private Animator _animator;

        void Awake()
        {
            _videoPlayer = GetComponent<VideoPlayer>();
            _canvasGroup = GetComponent<CanvasGroup>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnAdClick);
            _animator = GetComponent<Animator>();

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

            // Stops an earlier PlayVideo that is still waiting on preparation, so it cannot reveal
            // the panel for an older ad.
            StopAllCoroutines();
            StartCoroutine("PlayVideo", SandboxVideoAdManager.Instance.remoteSettingsManager.adsSettingsUrl + _adData.video_name);
        }

        IEnumerator PlayVideo(string videoUrl)
        {
            _videoPlayer.url = videoUrl;
            // Play on an unprepared VideoPlayer prepares it first and then starts playback.
            _videoPlayer.Play();

            // Polls once per frame with no timeout. The wait ends only when preparation finishes
            // or the coroutine is stopped.
            while (!_videoPlayer.isPrepared)
            {
                yield return null;
            }

            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _animator.Play("ShowAd", 0, 0);
        }

        private void OnDisable()
        {
            // Clears the ad so the next UpdateState takes the manager's current setting afresh.
            _adData = null;
            _videoPlayer.Stop();
            _videoPlayer.clip = null;
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
        }
    }
}
