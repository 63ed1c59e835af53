/*
 * Meat pickup that adds the steak score from the balance data and hands its hiding to its
 * PulledMeat component. RandomizeMeatSkin gives it a random look and sometimes a voice line.
 */
using UnityEngine;

public class RandomMeat : Collectable
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    public E_SfxVoiceType[] randomVoice;
    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreSteak; }
        protected set { }
    }

    private PulledMeat _pulledObject;

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        playerSesionStats.AddScore(ConsumptionScore);
        Deactivate();
    }

    private void Awake()
    {
        // Cached here because Deactivate relies on it.
        _pulledObject = GetComponent<PulledMeat>();
    }

    public void RandomizeMeatSkin()
    {
        // One time in four a random voice line plays, then a random sprite is chosen from sprites.
        if(Random.Range(0, 4) == 2)
        {
            SoundManager.Instance.PlayVoice(randomVoice[Random.Range(0, randomVoice.Length)]);
        }
        spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
    }

    public override void Deactivate()
    {
        _pulledObject.Dectivate();
    }
}
