/*
 * After four seconds, types a fixed caption into the Text one character every 0.05 s with a sound
 * for each, then fades it out over one second after a two-second hold.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimation : MonoBehaviour
{
    private string middleT = "2048 SEOUL. KOREA\nTHE DUTSKIRTS OF A CITY";

    private char[] middleText_01;

    private Text infoText;

    private IEnumerator Start()
    {
        infoText = GetComponent<Text>();
        middleText_01 = middleT.ToCharArray();
        yield return new WaitForSeconds(4f);
        StartCoroutine(MiddleText_00());
    }

    private IEnumerator MiddleText_00()
    {
        for (var i = 0; i < middleText_01.Length; i++)
        {
            var n = middleText_01[i].ToString();
            // Appends, so any text already in the component stays in front.
            infoText.text += n;
            Singleton<SoundManager>.Instance.PlayEffect("intro_button", 1f);
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(2f);
        infoText.DOFade(0f, 1f).SetEase(Ease.Linear);
    }
}
