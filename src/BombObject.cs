/*
 * Runs a timed bomb that goes off by itself once ResetData is called. ResetData sets the draw
 * order from y, shows the plain sprite and starts a countdown of five spins with a red flash. The
 * countdown then turns on a damaging explosion, plays its sound and shakes the camera. The object
 * hides itself about 4 s after the reset: a 1 s fuse plus 0.5, 1 and 1.5 s waits.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BombObject : MonoBehaviour
{
    public GameObject objExplosion;
    public SpriteRenderer spriteBomb01;
    public SpriteRenderer spriteBomb02;
    public ShakeCamera scriptCam;

    private GameObject objBomb;
    private GameObject objBombRed;

    public bool bRight = true;

    private Transform myTransform;

    private AudioSource myAuidoSource;

    private int depth;

    void Awake()
    {
        myTransform = transform;
        myAuidoSource = GetComponent<AudioSource>();

        objBomb = spriteBomb01.gameObject;
        objBombRed = spriteBomb02.gameObject;
    }

    public void ResetData()
    {
        depth = (int)((myTransform.position.y - 1f) * -10f);

        spriteBomb01.sortingOrder = depth;
        spriteBomb02.sortingOrder = depth;

        objExplosion.SetActive(false);

        objBomb.SetActive(true);
        objBombRed.SetActive(false);

        gameObject.SetActive(true);

        StartCoroutine(ProcessExplosionCo());
    }

    IEnumerator ProcessExplosionCo()
    {
        if (bRight == true)
        {
            for (int i = 0; i < 5; i++)
            {
                myTransform.DOLocalRotate(new Vector3(0, 0, -360), 0.2f, RotateMode.LocalAxisAdd);
                // In each 0.2 s cycle the turn starts and the red sprite shows for the second 0.1
                // s; five cycles make the 1 s fuse.
                yield return new WaitForSeconds(0.1f);
                objBombRed.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                objBombRed.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                myTransform.DOLocalRotate(new Vector3(0, 0, 360), 0.2f, RotateMode.LocalAxisAdd);
                yield return new WaitForSeconds(0.1f);
                objBombRed.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                objBombRed.SetActive(false);
            }
        }

        objExplosion.SetActive(true);
        // The explosion collider stays on only for the next 0.5 s, so only objects touching it in
        // that window are hit; the visual stays another 1 s.
        objExplosion.GetComponent<Collider2D>().enabled = true;
        myAuidoSource.Play();
        scriptCam.CameraShaking();

        objBomb.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        objExplosion.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1f);
        objExplosion.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        gameObject.SetActive(false);
    }
}
