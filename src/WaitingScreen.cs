/*
 * Waiting overlay: Show sets its message and whether a close button appears, returning itself;
 * closing destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingScreen : MonoBehaviour
{
    public Text additionalInfoLabel;
    public GameObject closeBtn;

    public WaitingScreen Show(string additionalInfo, bool allowToClose = false)
    {
        this.additionalInfoLabel.text = additionalInfo;
        this.closeBtn.SetActive(allowToClose);
        return this;
    }

    public void OnBtnClose()
    {
        Destroy(this.gameObject);
    }
}
