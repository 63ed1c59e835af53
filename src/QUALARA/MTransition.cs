/*
 * Plays a Show or Hide animator state and keeps isInTransition true until OnTransitionDone clears
 * it. MView waits on that flag for each of its additional transitions.
 */
using UnityEngine;

namespace QUALARA
{
    public class MTransition : MonoBehaviour
    {
        [HideInInspector]
        public bool isInTransition;

        Animator _animator;

        public virtual void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public virtual void Show()
        {
            isInTransition = true;
            _animator.Play("Show", 0, 0f);
        }

        public virtual void Hide()
        {
            isInTransition = true;
            _animator.Play("Hide", 0, 0f);
        }

        /// <summary>
        /// Must be called when the animation ends; otherwise views waiting on this transition never
        /// continue.
        /// </summary>
        public void OnTransitionDone()
        {
            isInTransition = false;
        }
    }
}
