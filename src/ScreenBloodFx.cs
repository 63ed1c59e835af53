/*
 * Plays a splatter animation from its start; when OnAnimationDone is called, it hands itself back
 * to the ScreenFxManager's free list.
 */
using UnityEngine;

public class ScreenBloodFx : MonoBehaviour
{
    public ScreenFxManager screnFxManager;
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void OnAnimationDone()
    {
        screnFxManager.OnBloodFxDone(this);
    }

    public void Play()
    {
        if (_animator)
        {
            _animator.Play("Splatter", 0, 0.0f);
        }
    }
}
