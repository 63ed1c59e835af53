/*
 * Pooled floating text that replays its Start animation on activation and returns itself to the
 * pool after 1.5 seconds.
 */
using UnityEngine;

public class TextFx : PulledObject
{
    public Renderer renderer;
    public Animator animator;
    public TextMesh textMesh;

    void Start()
    {
        // Sorting order 55 draws the text above renderers with lower orders in the same sorting
        // layer.
        renderer.sortingOrder = 55;
    }

    public void SetText(string text)
    {
        textMesh.text = text;
    }

    public void OnAnimationDone()
    {
    }

    public override void Dectivate()
    {
        PutBack();
    }

    public override void Activate()
    {
        if (animator)
        {
            // Playing from layer 0 at normalized time 0 restarts the animation even if the object
            // is reused mid-animation.
            animator.Play("Start", 0, 0);
        }
        Invoke("Dectivate", 1.5f);
    }
}
