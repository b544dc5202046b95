/*
 * Plays a one-shot turret. ResetData, which Awake also calls, starts a coroutine that plays the
 * intro animation and fires 25 pooled bullets 0.2 s apart. It then plays the exit animation, shows
 * the explosion and hides the object, about 8.1 s in all. Each bullet is handed this turret so it
 * can read bRight for its direction.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class TurretObject : MonoBehaviour
{
    public GameObject objExplosion;
    public SkeletonAnimation spineAnim;
    public SpriteRenderer spriteExplosion;
    public Transform transformPos;

    public AudioClip[] audioClips;

    public bool bRight = true;

    private Transform myTransform;
    private GameObject myGameObject;
    private TurretObject myScript;

    private AudioSource myAuidoSource;

    private Vector3 posBullet;

    private int depth;

    void Awake()
    {
        myGameObject = gameObject;
        myTransform = transform;
        myAuidoSource = GetComponent<AudioSource>();
        myScript = this;

        ResetData();
    }

    public void ResetData()
    {
        if (bRight == false)
        {
            myTransform.localScale = new Vector3(-1f, 1f, 1f);
        }
        
        // Draw order comes from y with no offset: y = 3 gives -30, so lower turrets draw in front.
        depth = (int)(myTransform.position.y * -10f);
        objExplosion.SetActive(false);

        myGameObject.SetActive(true);

        StartCoroutine(ProcessFireCo());
    }

    IEnumerator ProcessFireCo()
    {
        yield return new WaitForSeconds(0.1f);

        spineAnim.gameObject.SetActive(true);
        spineAnim.gameObject.GetComponent<MeshRenderer>().sortingOrder = depth;

        spineAnim.state.SetAnimation(0, "Machine_Gun_In", false).timeScale = 1f;

        spriteExplosion.sortingOrder = depth;

        yield return new WaitForSeconds(1f);

        spineAnim.state.SetAnimation(0, "Machine_Gun_Shot", true).timeScale = 1f;

        // Captured once, so all 25 bullets start from where the muzzle was when firing began.
        posBullet = transformPos.position;

        for (int i = 0; i < 25; i++)
        {
            Manager_MemoryPooling.Instance.NewItem_BulletTurret(posBullet, myScript);

            // audioClips needs at least two entries: 0 is the shot sound and 1 is the explosion.
            myAuidoSource.clip = audioClips[0];
            myAuidoSource.Play();

            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.5f);

        spineAnim.state.SetAnimation(0, "Machine_Gun_Out", false).timeScale = 1f;

        yield return new WaitForSeconds(0.5f);

        myAuidoSource.clip = audioClips[1];
        myAuidoSource.Play();

        spineAnim.gameObject.SetActive(false);
        objExplosion.SetActive(true);

        yield return new WaitForSeconds(1f);

        myGameObject.SetActive(false);
    }
}
