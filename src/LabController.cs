/*
 * Counts clicks on the lab glass and shows a crack stage for each. The first and second clicks
 * show increasing crack sprites with a camera shake and a sound. The third click hides the glass,
 * starts the game and deactivates the lab humans. A reload message plays the intro music, resets
 * the count to zero and reactivates the humans.
 */
using UnityEngine;

public class LabController : MonoBehaviour
{
    public int currentClick;
    public Sprite[] sprites;
    public SpriteRenderer renderer;
    public LabHuman[] labHumans;

    private void Awake()
    {
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
    }

    public void OnClick()
    {
        currentClick++;
        UpdateLabGlass();
    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        SoundManager.Instance.PlayMusic(MusicClipType.Intro);
        currentClick = 0;
        UpdateLabGlass();

        foreach(LabHuman human in labHumans)
        {
            human.Activate();
        }
    }

    public void UpdateLabGlass()
    {
        // Clicks past three match no case, so the game starts only once per reset.
        switch (currentClick)
        {
            case 0:
                renderer.enabled = false;
                break;
            case 1:
                renderer.enabled = true;
                // sprites needs at least two entries, one for the first click and one for the
                // second.
                renderer.sprite = sprites[0];
                MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.OnJumpDone);
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Crack_1);
                break;
            case 2:
                renderer.enabled = true;
                renderer.sprite = sprites[1];
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Crack_2);
                MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.OnJumpDone);
                break;
            case 3:
                renderer.enabled = false;
                MSingleton<GamePlayController>.Instance.StartGame();

                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Crack_2);

                foreach (LabHuman human in labHumans)
                {
                    human.Deactivate();
                }

                break;
        }
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }
}
