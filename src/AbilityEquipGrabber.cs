/*
 * Active ability that turns the shield on and starts a coroutine that waits duration seconds, then
 * deactivates if the ability is still active. Deactivation and a forced clear stop the coroutine
 * and turn the shield off. The forced clear then resets the base flags.
 */
using System.Collections;

public class AbilityEquipGrabber : BaseActiveAbility
{
    public ShieldController shieldController;

    public override void Activate()
    {
        base.Activate();
        StartCoroutine("DeactivateDelayed");
        shieldController.Activate();
    }

    private IEnumerator DeactivateDelayed()
    {
        yield return new UnityEngine.WaitForSeconds(duration);

        // The ability may already have been cleared, so Deactivate runs only if it is still
        // active.
        if (IsActivated())
        {
            Deactivate();
        }
    }

    public override void OnDeactivated()
    {
        StopCoroutine("DeactivateDelayed");
        shieldController.Deactivate();
    }

    public override void ForceDeactivateAndClear()
    {
        UnityEngine.Debug.LogError("ForceDeactivateAndClear");
        StopCoroutine("DeactivateDelayed");
        shieldController.Deactivate();
        base.ForceDeactivateAndClear();
    }
}
