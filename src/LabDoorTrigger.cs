/*
 * The first time a Player-tagged collider enters the trigger, swaps the closed lab doors for open
 * ones with an explosion, a sound and a camera shake. The doors close again on a reload message.
 */
using UnityEngine;

public class LabDoorTrigger : MonoBehaviour
{
    private bool _areDoorsOpen = false;
    public GameObject doorsOpened;
    public GameObject doorsClosed;
    public ParticleSystem doorExplosion;

    private void Awake()
    {
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
    }

    private void CloseDoors()
    {
        doorsClosed.SetActive(true);
        doorsOpened.SetActive(false);
    }

    private void OpenDoors()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        // Passing true also plays the child particle systems.
        doorExplosion.Play(true);
        MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.LabExplosion);
        doorsClosed.SetActive(false);
        doorsOpened.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // This flag makes the opening happen only once until a reload clears it.
        if (_areDoorsOpen)
        {
            return;
        }

        if (other.tag == "Player")
        {
            _areDoorsOpen = true;
            OpenDoors();
        }
    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        _areDoorsOpen = false;
        CloseDoors();
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }
}
