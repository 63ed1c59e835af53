/*
 * Cycles a UI Text through one, two and three dots and then blank, holding each step for speed
 * seconds, in a loop that runs while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DotsAnimation : MonoBehaviour
{
    public float speed;
    Text dotsText;

    // Use this for initialization
    void OnEnable()
    {
        dotsText = GetComponent<Text>();

        // Stops any earlier loop first, so enabling again never leaves two coroutines writing the
        // same label.
        StopAllCoroutines();
        StartCoroutine(DotsAnimationProcess());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DotsAnimationProcess()
    {
        // The loop never exits on its own. A full cycle lasts four times speed, e.g. 2 seconds at
        // speed 0.5.
        while (true)
        {
            dotsText.text = ".";
            yield return new WaitForSeconds(speed);

            dotsText.text = ". .";
            yield return new WaitForSeconds(speed);

            dotsText.text = ". . .";
            yield return new WaitForSeconds(speed);

            dotsText.text = string.Empty;
            yield return new WaitForSeconds(speed);
        }
    }
}
