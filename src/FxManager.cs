/*
 * Plays particle effects, camera shakes, pooled text and effect objects and some sound cues for
 * gameplay events, reached through its singleton instance. Awake finds the player shadow and the
 * main camera's CameraShake, then subscribes to the game-start and reload messages. OnDestroy
 * removes both subscriptions. Game start swaps the intact lab glass for the broken one and a
 * reload swaps it back. Wind emission has two sources: ApplyProgression scales it with run
 * progress, and OnRocketActivated sets a fixed rate.
 */
using PribeNex;
using UnityEngine;


public class FxManager : MSingleton<FxManager>, IProgressionObject
{
    public ParticleSystem smokePuff;
    public ParticleSystem rocketParts;
    public ParticleSystem useHeartFx;
    public ParticleSystem collextCoinFx;

    public Transform crackedGroundTarget;
    public ParticleSystem crackedGroundParticle;

    public ParticleSystem windFx;

    public ScreenFxManager screenFxManager;

    private CameraShake _cameraShake;

    public GameObject labGlasFull;
    public GameObject labGlasBroken;

    GameObject _playerShadowParrent;

    public Transform scoreTextFxSlot;

    public float minimumWindRate = 5f;
    public float maximumWindRate = 35f;

    public override void Awake()
    {
        // The scene needs an object tagged PlayerContainer with a ShadowPivot/shadow child, or
        // this lookup throws before the base Awake runs.
        var playerParent = GameObject.FindWithTag("PlayerContainer");

        _playerShadowParrent = playerParent.transform.Find("ShadowPivot/shadow").gameObject;

        base.Awake();
        _cameraShake = Camera.main.GetComponent<CameraShake>();

        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);

        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStartedMessage);
    }

    private void Start()
    {
        // Only the intact glass shows at start, until OnGameStartedMessage flips the pair.
        labGlasBroken.SetActive(false);
    }

    public void SetPlayerShadowVisibility(bool visible)
    {
        _playerShadowParrent.SetActive(visible);
    }

    private void OnGameStartedMessage(OnGameStartedMessage o)
    {
        ShakeCamera(ShakeType.LabExplosion);
        labGlasFull.SetActive(false);
        labGlasBroken.SetActive(true);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.BrokenGlass);

        SoundManager.Instance.PlayMusic(MusicClipType.GamePlay);

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
    }

    public void CreateScoreFx(string text)
    {
        // The result is cast with as, so if the pool returns something that is not a TextFx, the
        // text is skipped without error.
        TextFx fx = MSingleton<PullManager>.Instance.CreatePulledObject(PullType.TextFx, scoreTextFxSlot.position) as TextFx;

        if (fx != null)
        {
            fx.SetText(text);
        }
    }

    public void CreateSimplePulledFx(PullType type, Vector3 pos)
    {
        MSingleton<PullManager>.Instance.CreatePulledObject(type, pos);
    }

    public void OnHeartUsedFx()
    {
        useHeartFx.Play();
    }

    public void ShakeCamera(ShakeType type)
    {
        _cameraShake.Shake(type);
    }

    public void OnCoinCollected(Vector3 coinPosition)
    {
        collextCoinFx.transform.position = coinPosition;
        collextCoinFx.Play();
    }

    public void OnPlayerHitGroundFx()
    {
        // The pooled crack spawns at the fixed crackedGroundTarget, not at the player, and the
        // particle system plays together with its children.
        MSingleton<PullManager>.Instance.CreatePulledObject(PullType.GroundCrackFx, crackedGroundTarget.position);
        crackedGroundParticle.Play(true);
    }

    public void ApplyProgression(float progression, int currentSesionTime)
    {
        // The rate is interpolated linearly: with the defaults 5 and 35 and a progression of 0.5,
        // it becomes 5 + 0.5 * 30 = 20 per second. A progression outside 0..1 is not clamped.
        var offset = maximumWindRate - minimumWindRate;

        // emission is a struct wrapper, but setting rateOverTime through the local copy still
        // updates the particle system.
        var m = windFx.emission;
        m.rateOverTime = (minimumWindRate + progression * offset);
    }

    public void CreateScreenBloodFx()
    {
        // With int arguments Random.Range excludes the upper bound, so it returns 0, 1 or 2 and
        // blood shows on about one call in three.
        if (Random.Range(0, 3) == 2)
        {
            screenFxManager.PlayScreenBloodFx();
        }
    }

    public void OnRocketActivated()
    {
        smokePuff.Play();
        var m = windFx.emission;
        // This replaces the progression-driven rate, which stays in place until the next
        // ApplyProgression call.
        m.rateOverTime = ConstData.ROCKET_MODE_WIND_RATE;
    }

    public void OnRocketDeactivated()
    {
        smokePuff.Play();
        rocketParts.Play();
    }

    public void OnRoboRexActivated()
    {
        smokePuff.Play();
    }

    public void OnRoboRexDeactivated()
    {
        smokePuff.Play();
    }

    public void ShowUseLifeFx()
    {
        ShakeCamera(ShakeType.SmallExplosion);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        labGlasFull.SetActive(true);
        labGlasBroken.SetActive(false);
    }

    private void OnDestroy()
    {
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStartedMessage);
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }
}
