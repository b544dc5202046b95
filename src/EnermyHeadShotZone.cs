/*
 * Passes trigger hits on this collider to Model_Enermy's headshot damage, using the turret variant
 * for turret bullets; other tags are ignored.
 */
using UnityEngine;

public class EnermyHeadShotZone : MonoBehaviour
{

    public Model_Enermy modelEnermy;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            modelEnermy.DamageHeadShot();
        }
        else if (other.gameObject.tag == "BulletTurret")
        {
            modelEnermy.DamageHeadShot_Turret();
        }
    }
}
