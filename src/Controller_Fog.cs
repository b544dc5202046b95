/*
 * Sweeps three fog layers endlessly back and forth along world x with DOTween, and InitData
 * restarts that motion.
 */
using UnityEngine;
using DG.Tweening;

public class Controller_Fog : MonoBehaviour
{
    public GameObject objFog01;
    public GameObject objFog02;
    public GameObject objFog03;

    void Start()
    {

    }

    public void InitData()
    {
        // Killing existing tweens first keeps repeated InitData calls from stacking competing
        // moves.
        objFog01.transform.DOKill();
        objFog02.transform.DOKill();
        objFog03.transform.DOKill();

        objFog01.transform.DOMoveX(-26, 200).SetLoops(-1, LoopType.Yoyo);
        objFog02.transform.DOMoveX(26, 200).SetLoops(-1, LoopType.Yoyo);
        objFog03.transform.DOMoveX(-26, 220).SetLoops(-1, LoopType.Yoyo);
    }
}
