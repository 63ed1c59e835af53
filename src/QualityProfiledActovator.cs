/*
 * Disables its own GameObject at start when the device quality profile is Low.
 */
using UnityEngine;

public class QualityProfiledActovator : MonoBehaviour
{
    void Start()
    {
        if (MSingleton<DeviceData>.Instance.currentQualityProfile == QualityProfile.Low)
        {
            this.gameObject.SetActive(false);
        }
    }
}
