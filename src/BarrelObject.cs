/*
 * Runs a destructible barrel. ResetData fades it in, sets its draw order from its y and turns its
 * collider back on. A hit from a bullet, turret bullet or explosion starts the blast sequence,
 * which shakes the camera and deactivates the barrel 3 s later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BarrelObject : MonoBehaviour
{
    public GameObject objExplosion;
    public SpriteRenderer spriteBarrel;
    public ShakeCamera scriptCam;

    private AudioSource myAuidoSource;

    private int depth;

    void Start()
    {
        myAuidoSource = GetComponent<AudioSource>();
    }

    public void ResetData()
    {
        depth = (int)(this.transform.position.y * -10f);

        spriteBarrel.sortingOrder = depth;
        objExplosion.SetActive(false);

        spriteBarrel.DOFade(1f, 0.5f);

        gameObject.SetActive(true);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if ((other.gameObject.tag == "Bullet") || (other.gameObject.tag == "BulletTurret") || (other.gameObject.tag == "Explosion"))
        {
            StartCoroutine(ProcessExplosionCo());
        }
    }

    IEnumerator ProcessExplosionCo()
    {
        // The collider goes off first so more hits during the sequence can't start a second
        // coroutine. The blast collider is live for only 0.5 s, and the visual lasts 1.5 s.
        gameObject.GetComponent<Collider2D>().enabled = false;
        objExplosion.SetActive(true);
        objExplosion.GetComponent<Collider2D>().enabled = true;
        myAuidoSource.Play();

        scriptCam.CameraShaking();

        spriteBarrel.DOFade(0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        objExplosion.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(1f);
        objExplosion.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        gameObject.SetActive(false);
    }
}
