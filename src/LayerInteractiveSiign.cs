/*
 * Makes a sign flicker at random. Update picks 0, 1 or 2 every frame, and a looping coroutine
 * reads that value. Depending on the value, the sign blinks its material with a spark, holds
 * steady for 3 s, or goes dark for 3 s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LayerInteractiveSiign : MonoBehaviour
{
    private int signTimer;
    private int signTimerRandom;

    public GameObject sparkBolt;
    private SpriteRenderer colorAlpha;

    void Start()
    {
        StartCoroutine("SignOnOff");
        // Assigned after the coroutine starts; this works because the loop yields for a frame
        // before it touches colorAlpha.
        colorAlpha = this.gameObject.GetComponent<SpriteRenderer>();
    }

    IEnumerator SignOnOff()
    {
        while (true)
        {
            yield return null;

            if (signTimer == 0)
            {
                sparkBolt.SetActive(true);

                // Using material gives this renderer its own material instance, so fading this
                // sign leaves other sprites alone.
                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 0f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 1f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 0f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 1f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                sparkBolt.SetActive(false);
            }

            // The value may have changed during the waits above, so one pass can run more than one
            // case.
            if (signTimer == 1)
            {
                this.gameObject.SetActive(true);

                yield return new WaitForSeconds(3f);
            }

            if (signTimer == 2)
            {
                sparkBolt.SetActive(true);

                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 0f), 0.1f);
                yield return new WaitForSeconds(3f);
                colorAlpha.material.DOColor(new Color(1f, 1f, 1f, 1f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                sparkBolt.SetActive(false);
            }
        }
    }

    void Update()
    {
        signTimerRandom = Random.Range(0, 3); // 0 or 1 or 2
        signTimer = signTimerRandom;
    }
}
