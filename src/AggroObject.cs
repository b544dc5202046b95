/*
 * Drives a pooled enemy that spins in place, wanders left and right at random, then blows up and
 * hides itself. ResetData is the entry point: it sets facing and draw order, shows the sprites,
 * turns the collider back on and starts two coroutines. ProcessExplosionCo runs the timeline and
 * flips bMove, which the looping AggroMoveCo polls to bob the sprites; the timeline stops that
 * loop by name before the explosion.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AggroObject : MonoBehaviour
{
    public GameObject objExplosion;
    public SpriteRenderer spriteAggro01;
    public SpriteRenderer spriteAggro02;
    public SpriteRenderer spriteExplosion;

    private GameObject objAggro;
    private GameObject objAggroRed;

    public bool bRight = true;
    private bool bMove;

    private Transform myTransform;
    private GameObject myGameObject;

    private AudioSource myAuidoSource;

    private int depth;

    void Awake()
    {
        myGameObject = gameObject;
        myTransform  = transform;
        myAuidoSource = GetComponent<AudioSource>();

        objAggro    = spriteAggro01.gameObject;
        objAggroRed = spriteAggro02.gameObject;
    }

    public void ResetData()
    {
        if (bRight == false)
        {
            myTransform.localScale = new Vector3(-1f, 1f, 1f);
        }
        
        // Lower objects draw in front: y = 2.5 gives (2.5 - 1) * -10 = -15, and y = 0.5 gives 5.
        // The cast truncates toward zero, so close y values can share an order; the red overlay is
        // kept one above the base sprite.
        depth = (int)((myTransform.position.y - 1f) * -10f);
        
        spriteAggro01.sortingOrder = depth;
        spriteAggro02.sortingOrder = depth + 1;
        spriteExplosion.sortingOrder = depth;

        objExplosion.SetActive(false);

        bMove = false;
        objAggro.SetActive(true);
        objAggroRed.SetActive(true);

        myGameObject.SetActive(true);
        myGameObject.GetComponent<Collider2D>().enabled = true;

        StartCoroutine(ProcessExplosionCo());
        // Started by name because StopCoroutine with a string only stops coroutines started with
        // that same string, and the explosion timeline relies on that.
        StartCoroutine("AggroMoveCo");
    }

    IEnumerator ProcessExplosionCo()
    {
        if (bRight == true)
        {
            for (int i = 0; i < 4; i++)
            {
                myTransform.DOLocalRotate(new Vector3(0, 0, -360), 0.2f, RotateMode.LocalAxisAdd);
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                myTransform.DOLocalRotate(new Vector3(0, 0, 360), 0.2f, RotateMode.LocalAxisAdd);
                yield return new WaitForSeconds(0.2f);
            }
        }

        // Bobbing starts only after the four 0.2 s spins, 0.8 s in all.
        bMove = true;

        float _posX = myTransform.position.x;

        // 35 hops of 0.2 s give about 7 s of wandering. Each hop faces the chosen side and tweens
        // 0.2 units from where the last tween ended, because _posX is read again after the wait,
        // so the drift is a random walk.
        for (int i = 0; i < 35; i++)
        {
            if (Random.value < 0.5f)
            {
                myTransform.localScale = new Vector3(-1f, 1f, 1f);
                myTransform.DOMoveX(_posX - 0.2f, 0.2f, false);
            }
            else
            {
                myTransform.localScale = new Vector3(1f, 1f, 1f);
                myTransform.DOMoveX(_posX + 0.2f, 0.2f, false);
            }

            yield return new WaitForSeconds(0.2f);

            _posX = myTransform.position.x;
        }

        myGameObject.GetComponent<Collider2D>().enabled = false;
        myAuidoSource.Play();
        
        objAggro.SetActive(false);
        objExplosion.SetActive(true);

        bMove = false;
        
        StopCoroutine("AggroMoveCo");

        yield return new WaitForSeconds(1f);

        myGameObject.SetActive(false);
    }

    IEnumerator AggroMoveCo()
    {
        while (true)
        {
            if (bMove == true)
            {
                objAggroRed.transform.DOScaleY(1.3f, 0.1f);
                objAggro.transform.DOLocalMoveY(0.2f, 0.1f, false);
                yield return new WaitForSeconds(0.1f);

                objAggroRed.transform.DOScaleY(1f, 0.1f);
                objAggro.transform.DOLocalMoveY(0f, 0.1f, false);
                yield return new WaitForSeconds(0.1f);
            }

            yield return null;
        }
    }
}
