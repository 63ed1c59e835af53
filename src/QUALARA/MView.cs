/*
 * Base view for a panel identified by its Type, fading its CanvasGroup in and out on unscaled real
 * time. Show turns the object on and runs the fade, then plays each additional transition in turn,
 * then calls OnShowed, and finally opens the sub-controller's default panel if asked. Hide
 * reverses this: it hides the sub-controller's current panel and waits for it, plays the
 * transitions, fades out, and then turns the object off. isInTransition stays true for the whole
 * show or hide, so MController can wait on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QUALARA
{
    /// <summary>
    /// Inherited from  MBaseView, this calss is use for the
    /// type binding (I use enums)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class MView<T> : MBaseView
    {
        public MBaseController subController;

        /// <summary>
        /// Durations are in seconds of real time, so fades still run when Time.timeScale is zero.
        /// </summary>
        public float fadeinTime = 0.15f;
        public float fadeOutTime = 0.05f;

        public List<MTransition> additionalTransitions = new List<MTransition>();

        public abstract T Type { get; }

        private CanvasGroup _canvasGroup;

        public virtual void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public override void Show()
        {
            // A hide still running would turn the panel off when it ends.
            StopCoroutine("HideOverTime");
            StopCoroutine("HideAnimation");
            gameObject.SetActive(true);
            isInTransition = true;
            StartCoroutine("ShowOverTime");
        }

        public IEnumerator ShowOverTime()
        {
            yield return StartCoroutine("ShowAnimation");
            OnShowed();

            // Cleared before the sub-panel opens, so a parent controller waiting on this view does
            // not also wait for the sub-panel.
            isInTransition = false;

            if (subController != null && subController.showDefaultPanel)
            {
                MBaseView subPanel = subController.ShowDefaultPanel();

                while (subPanel.isInTransition)
                {
                    yield return null;
                }
            }
        }

        IEnumerator ShowAnimation()
        {
            float startTime = Time.realtimeSinceStartup;

            float startAlpha = _canvasGroup.alpha;
            float targetAlpha = 1.0f;

            while (Time.realtimeSinceStartup < startTime + fadeinTime)
            {
                // The fade starts from the current alpha, so a show that interrupts a hide
                // continues from the partial value. For example, starting at alpha 0.4 with a 0.15
                // s fade, the alpha is 0.7 halfway through.
                _canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeinTime);
                yield return null;
            }

            _canvasGroup.alpha = targetAlpha;
            _canvasGroup.interactable = true;

            foreach (MTransition animatedObject in additionalTransitions)
            {
                animatedObject.Show();
                while (animatedObject.isInTransition)
                {
                    yield return null;
                }
            }
        }

        public override void OnShowed()
        {
        }

        public override void Hide()
        {
            isInTransition = true;
            StartCoroutine("HideOverTime");
        }

        public IEnumerator HideOverTime()
        {
            if (subController != null)
            {
                MBaseView subView = subController.HideCurrentPanel();

                if (subView != null)
                {
                    while (subView.isInTransition)
                    {
                        yield return null;
                    }

                    subController.CurrentView = null;
                }
            }

            yield return StartCoroutine("HideAnimation");

            // OnHided turns the object off and ends the transition. An override must keep both, or
            // callers waiting on isInTransition never continue.
            OnHided();
        }

        IEnumerator HideAnimation()
        {
            // Input is turned off before the transitions play, so the panel can't be used while it
            // hides.
            _canvasGroup.interactable = false;

            foreach (MTransition animatedObject in additionalTransitions)
            {
                animatedObject.Hide();
                while (animatedObject.isInTransition)
                {
                    yield return null;
                }
            }

            float startTime = Time.realtimeSinceStartup;

            float startAlpha = _canvasGroup.alpha;
            float targetAlpha = 0.0f;

            while (Time.realtimeSinceStartup < startTime + fadeOutTime)
            {
                _canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeOutTime);
                yield return null;
            }

            _canvasGroup.alpha = targetAlpha;
            _canvasGroup.interactable = false;
        }

        public override void OnHided()
        {
            gameObject.SetActive(false);
            isInTransition = false;
        }

        /// <summary>
        /// Works before Awake has run, because MController calls it from its own Awake, when a view
        /// may not yet have cached its CanvasGroup. It stops any running fade and leaves the panel
        /// invisible and inactive.
        /// </summary>
        public override void HideImmediately()
        {
            if (_canvasGroup == null)
                _canvasGroup = GetComponent<CanvasGroup>();

            _canvasGroup.alpha = 0.0f;
            _canvasGroup.interactable = false;
            isInTransition = false;
            StopAllCoroutines();
            gameObject.SetActive(false);
        }
    }
}
