/*
 * Adds tap feedback to the Button on this object: a haptic selection tick where supported, then
 * the tap sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SimpleButtonFx : MonoBehaviour
{
    private void Awake()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(OnTapFx);
    }
    public void OnTapFx()
    {
        if (PribeNex.TapticManager.IsSupported())
        {
            PribeNex.TapticManager.Selection();
        }

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Tap);
    }
}
