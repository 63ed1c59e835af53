/*
 * Plays the rocket obstacle sound each time the object's renderer becomes visible to a camera.
 */
using UnityEngine;

public class ObstacleRocketMissleEvents : MonoBehaviour
{
    private void OnBecameVisible()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketObstacle);
    }
}
