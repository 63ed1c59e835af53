/*
 * Level trigger that sends its step type to TutorialManager when a collider tagged "Player"
 * enters.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
    public TutorialStepType type;

    // ======== MONO ========
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            MSingleton<TutorialManager>.Instance.ActivateTutorialStep(type);
        }
    }
}
