/*
 * Displays a small count badge that pulses when its value rises and collapses to zero scale when
 * the value reaches 0. The pulse is a coroutine that scales the rect up and back down, and Hide
 * cancels it so the collapse stays.
 */
using System.Collections;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class LabelCounter : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text countText;

    private int currentValue = 0;
    
    public void AddValue(int newValue)
    {
        if (!this)
            return;
        
        if (newValue > currentValue)
        {
            Shake();    
        }

        if (newValue == 0)
        {
            Hide();
        }
        
        countText.text = newValue + "";
        
        currentValue = newValue;

        // The number is written first and then replaced, so 12 is stored as 12 but shown as "...".
        if (currentValue > 9)
        {
            countText.text = "...";
        }
        
    }

    IEnumerator ShakeProcess()
    {
        float duration = 0.5f;
        Vector3 maxScale = Vector3.one * 1.3f;
        float speed = 1;
        float currentTime = 0f;

        while (currentTime <= duration)
        {
            currentTime += Time.deltaTime;
            // PingPong with a length of 0.25 rises to 0.25 and falls back, so the lerp factor goes
            // 0 to 1 to 0. At 0.25 s the scale is 1.3, and at 0.5 s it is back to 1.
            float pingPong = Mathf.PingPong(currentTime * speed, duration / 2);
            rectTransform.localScale = Vector3.Lerp(Vector3.one, maxScale, pingPong / (duration / 2));
            yield return null;
        }

        rectTransform.localScale = Vector3.one;
    }

    [ContextMenu("TestHide")]
    public void Hide()
    {
        // A running shake would scale the label back up.
        StopAllCoroutines();
        rectTransform.localScale = Vector3.zero;
    }

    [ContextMenu("TestShake")]
    public void Shake()
    {
        // Coroutines cannot start on an inactive object, so the label only gets its normal size
        // back.
        if (!gameObject.activeInHierarchy)
            rectTransform.localScale = Vector3.one;
        else
        {
            StartCoroutine(ShakeProcess());
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
