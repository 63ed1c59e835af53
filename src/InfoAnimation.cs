/*
 * Shows a short notice: Show plays a whoosh, sets the icon and text, activates the animator's
 * object and restarts its "Show" state from time 0, so a notice already on screen replays from the
 * start. Hide deactivates it.
 */
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class InfoAnimation : MonoBehaviour
{
    public Animator animator;

    public Image image;
    public Text text;

    public void Show(Sprite icon, string msg)
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Woosh);

        image.sprite = icon;
        text.text = msg;

        animator.gameObject.SetActive(true);
        animator.Play("Show", 0, 0);


    }
    public void PlayUiHitSound()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitUI);
    }


    public void Hide()
    {
        animator.gameObject.SetActive(false);
    }
}
