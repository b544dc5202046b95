/*
 * Moves a pooled player bullet. Fire and PistolFire copy range time, speed and facing from the
 * player at the moment of firing and show one of four bullet sprites. FixedUpdate then moves the
 * bullet each physics step until its lifetime runs out or an enemy hit returns it to the memory
 * pool. bFire gates all movement, so a bullet does nothing between its return to the pool and the
 * next fire call.
 */
using UnityEngine;

public class BulletObject : MonoBehaviour
{
    public Model_Player player;
    public float speed;
    public GameObject[] objBulletType;

    private Transform myTransform;

    private bool bFire;
    private bool bRight = true;
    private bool bPistol;
    private bool bShotGun;

    private float speedShotGunY;
    private float speedShotGunX;

    private float endTime;
    private float startTime;

    void Awake()
    {
        myTransform = transform;
        // Found by the Player tag, so an object with that tag and a Model_Player must exist when
        // the bullet wakes.
        player = GameObject.FindWithTag("Player").GetComponent<Model_Player>();
    }

    public void Fire()
    {
        startTime = Time.time;
        bPistol = false;

        // 방향을 결정한다
        if (player.transform.localScale.x == 1f)
        {
            bRight = true;
        }
        else
        {
            bRight =false;
        }

        bShotGun = false;
        // endTime is a duration in seconds, compared against the time elapsed since startTime; it
        // is not an absolute time.
        endTime = player.timeBulletRange;
        speed = player.speedBullet;

        // 총  타입
        if (player.indexMainWeapon == 2)
        {
            bShotGun = true;

            objBulletType[0].SetActive(false);
            objBulletType[1].SetActive(false);
            objBulletType[2].SetActive(true);
            objBulletType[3].SetActive(false);

            // Shotgun pellets spread at random. With speed 20, vertical speed falls in [-4, 4] and
            // forward speed in [14, 20], so pellets fan out and cover unequal distances in the
            // same lifetime.
            speedShotGunY = Random.Range(-speed * 0.2f, speed * 0.2f);
            speedShotGunX = Random.Range(speed * 0.7f, speed);
        }
        else if (player.indexMainWeapon == 3)
        {
            objBulletType[0].SetActive(false);
            objBulletType[1].SetActive(false);
            objBulletType[2].SetActive(false);
            objBulletType[3].SetActive(true);
        }
        else
        {
            objBulletType[0].SetActive(false);
            objBulletType[1].SetActive(true);
            objBulletType[2].SetActive(false);
            objBulletType[3].SetActive(false);
        }

        bFire = true;
    }

    public void PistolFire()
    {
        startTime = Time.time;
        bPistol = true;

        endTime = player.timeBulletRange_Pistol;
        speed = player.speedBullet_Pistol;

        objBulletType[0].SetActive(true);
        objBulletType[1].SetActive(false);
        objBulletType[2].SetActive(false);
        objBulletType[3].SetActive(false);

        // 방향을 결정한다
        if (player.transform.localScale.x == 1f)
        {
            bRight = true;
        }
        else
        {
            bRight = false;
        }

        bFire = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            // Read at hit time, not fire time. The bullet is returned unless the player's main
            // weapon is 3 with pistol mode off, in which case it passes through enemies. Clearing
            // bFire first stops movement before the pool takes the bullet.
            if ((player.indexMainWeapon != 3) || (player.bPistolMode))
            {
                bFire = false;
                Manager_MemoryPooling.Instance.RemoveItem_Bullet(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        if (bFire)
        {
            // PistolFire leaves bShotGun as it was, so bPistol is what keeps a pistol shot on the
            // straight path after a shotgun shot.
            if ((bShotGun == true) && (bPistol == false))
            {
                // 샷건
                transform.Translate(Vector3.up * speedShotGunY * Time.fixedDeltaTime);

                if (bRight == true)
                {
                    transform.Translate(Vector3.right * speedShotGunX * Time.fixedDeltaTime);
                }
                else
                {
                    transform.Translate(Vector3.left * speedShotGunX * Time.fixedDeltaTime);
                }
            }
            else
            {
                // 재돌격 소총, 권총
                if (bRight == true)
                {
                    myTransform.Translate(Vector3.right * speed * Time.fixedDeltaTime);
                }
                else
                {
                    myTransform.Translate(Vector3.left * speed * Time.fixedDeltaTime);
                }
            }

            if ((Time.time - startTime) > endTime)
            {
                bFire = false;
                Manager_MemoryPooling.Instance.RemoveItem_Bullet(gameObject);
            }
        }
    }
}
