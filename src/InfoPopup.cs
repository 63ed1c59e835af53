/*
 * Short-lived text banner: Init sets its text, and OnHided destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPopup : MonoBehaviour
{
    public Text infoLabel;
    public Image iconImage;

    public void Init(string infoText)
    {
        infoLabel.text = infoText;
    }

    public void OnHided()
    {
        Destroy(gameObject);
    }
}
