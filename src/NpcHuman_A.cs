/*
 * Pedestrian destructible that wears a randomly chosen skin and, once a trigger tagged
 * AdditionalActivator touches it, walks 3 units right of where it stood. A new skin is applied in
 * Awake and on every Activate. Consume scores through Destructible, may scream and stops the walk.
 * It then spawns blood at bloodSpawnPoint and adds a screen blood effect.
 */
using System.Collections;
using UnityEngine;

public class NpcHuman_A : Destructible
{
    /// <summary>
    /// Used as an offset from the start position, unlike the absolute targets of the vehicles.
    /// </summary>
    private static readonly Vector3 _locatTarget = new Vector3(3, 0, 0);

    private static readonly float _minMovementTime = 2f;
    private static readonly float _maxMovementTime = 3.5f;


    public SpriteRenderer body;
    public SpriteRenderer armL;
    public SpriteRenderer armR;
    public SpriteRenderer legL;
    public SpriteRenderer legR;
    public NpcASkin[] skins;

    public Transform bloodSpawnPoint;

    public override DestructibleType DestructibleType
    {
        get { return global::DestructibleType.NpcHuman; }
        protected set { }
    }

    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreHuman; }
        protected set { }
    }

    private void Awake()
    {
        // Random.Range with int bounds excludes skins.Length, so the id always indexes a valid
        // skin when the array is not empty.
        ApplySkin(UnityEngine.Random.Range(0, skins.Length));
    }

    public override void Activate()
    {
        base.Activate();
        ApplySkin(Random.Range(0, skins.Length));
    }

    /// <summary>
    /// id must index skins. Both arms share the hand sprite and both legs share the leg sprite.
    /// </summary>
    public void ApplySkin(int id)
    {
        body.sprite = skins[id].body;
        armL.sprite = skins[id].hand;
        armR.sprite = skins[id].hand;
        legL.sprite = skins[id].leg;
        legR.sprite = skins[id].leg;
    }

    public override void Deactivate()
    {
        StopCoroutine("MoveToPosition");
        base.Deactivate();
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        base.Consume(playerSesionStats);
        // One chance in four, since Random.Range(0, 4) returns 0 to 3.
        if (Random.Range(0, 4) == 1)
        {
            SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Scream, 10);
        }
        StopCoroutine("MoveToPosition");
        MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.HumanBloodFx, bloodSpawnPoint.position);
        MSingleton<FxManager>.Instance.CreateScreenBloodFx();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "AdditionalActivator")
        {
            StartCoroutine("MoveToPosition");
        }
    }

    public IEnumerator MoveToPosition()
    {
        Vector3 currentPos = transform.localPosition;
        float t = 0;
        float movementTime = UnityEngine.Random.Range(_minMovementTime, _maxMovementTime);
        while (t < 1.0f)
        {
            // t grows by deltaTime over a random 2 to 3.5 seconds. For 3 seconds at 60 fps, the
            // walk ends after about 180 frames, 3 units from where it began.
            t += Time.deltaTime / movementTime;
            transform.localPosition = Vector3.Lerp(currentPos, currentPos + _locatTarget, t);
            yield return null;
        }
    }
}

/// <summary>
/// Sprite set for one human look, chosen by index in ApplySkin.
/// </summary>
[System.Serializable]
public class NpcASkin
{
    public Sprite body;
    public Sprite hand;
    public Sprite leg;
}
