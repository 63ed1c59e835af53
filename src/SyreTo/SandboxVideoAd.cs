/*
 * Shows a cross-promotion video on its own UI object. When enabled, it asks SandboxAdManager for
 * an ad and plays its clip, and once the player is prepared it makes the object visible and
 * clickable. A click opens the ad's store link for the current platform. Disabling stops playback
 * and hides the object again, so each enable can show a different ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace SyreTo
{
    public class SandboxVideoAd : MonoBehaviour
    {
        VideoPlayer _videoPlayer;
        CanvasGroup _canvasGroup;
        Button _button;
        SandboxAdData _adData;
        Animator _animator;

        private void Awake()
        {
            // The VideoPlayer, CanvasGroup, Button and Animator must all sit on this same
            // GameObject.
            _videoPlayer = GetComponent<VideoPlayer>();
            _canvasGroup = GetComponent<CanvasGroup>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnAdClick);
            _animator = GetComponent<Animator>();
        }

        public void OnAdClick()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL(_adData.androidUrl);
            }else
            {
                Application.OpenURL(_adData.iosUrl);
            }
        }

        private void OnEnable()
        {
            if (SandboxAdManager.Instance == null)
            {
                // Hidden and non-interactable, so OnAdClick cannot run without ad data.
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                return;
            }

            _adData = SandboxAdManager.Instance.GetVideoAd();

            //Its no ad, or it has not video
            if(_adData == null || _adData.video == null)
            {
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
            }
            else
            {
                // The coroutine is started by name, and StopAllCoroutines first ends any
                // preparation still pending from an earlier enable.
                StopAllCoroutines();
                StartCoroutine("PlayVideo", _adData.video);
            }
        }

        IEnumerator  PlayVideo(VideoClip clip)
        {
            _videoPlayer.clip = clip;
            _videoPlayer.Play();


            while (!_videoPlayer.isPrepared)
            {
                yield return null;
            }

            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            // Restarts the ShowAd state from its beginning on layer 0.
            _animator.Play("ShowAd",0,0);

        }
        
        private void OnDisable()
        {
            _adData = null;

            _videoPlayer.Stop();
            _videoPlayer.clip = null;

            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
        }
    }
}
