/*
 * Base for popups that play a Show or Hide animator state. Input stays off from Show until
 * OnShowed. OnShowed and OnHided are public so they can be called when the animations finish, and
 * OnHided relies on Show having stored the manager.
 */
using UnityEngine;

public abstract class BasePopup : MonoBehaviour
{
    public PopupType Type;

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    private PopupManager _popupManager;


    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }


    public virtual void Show<T>(T data, PopupManager popupManager)
    {
        _popupManager = popupManager;
        _canvasGroup.interactable = false;
        _animator.Play("Show", 0, 0f);
    }

    public virtual void OnShowed()
    {
        _canvasGroup.interactable = true;
    }

    public virtual void Hide()
    {
        _canvasGroup.interactable = false;
        _animator.Play("Hide", 0, 0f);
    }

    public virtual void OnHided()
    {
        _popupManager.OnPopupHided(this);
    }
}
