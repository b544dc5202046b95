/*
 * Moves a turret bullet in a straight line along its turret's facing and returns it to the pool
 * when it hits an enemy or its lifetime ends. turret must be set before Fire, which reads its
 * bRight.
 */
using UnityEngine;

public class BulletObject_Turret : MonoBehaviour
{
    public TurretObject turret;
    public float speed;

    private Transform myTransform;

    private bool bFire;
    private bool bRight = true;

    private float endTime;
    private float startTime;

    void Awake()
    {
        myTransform = transform;
    }

    public void Fire()
    {
        startTime = Time.time;

        // 방향을 결정한다
        if (turret.bRight == true)
        {
            bRight = true;
        }
        else
        {
            bRight = false;
        }

        // Fixed values: 15 units per second for 1 s, so a bullet that hits nothing travels about
        // 15 units.
        speed = 15f;
        endTime = 1f;

        bFire = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            bFire = false;
            Manager_MemoryPooling.Instance.RemoveItem_BulletTurret(gameObject);
        }
    }

    void FixedUpdate()
    {
        if (bFire == true)
        {
            if (bRight == true)
            {
                myTransform.Translate(Vector3.right * speed * Time.fixedDeltaTime);
            }
            else
            {
                myTransform.Translate(Vector3.left * speed * Time.fixedDeltaTime);
            }

            // Lifetime is checked after moving, so the bullet takes its last step before it is
            // returned.
            if ((Time.time - startTime) > endTime)
            {
                bFire = false;
                Manager_MemoryPooling.Instance.RemoveItem_BulletTurret(gameObject);
            }
        }
    }
}
