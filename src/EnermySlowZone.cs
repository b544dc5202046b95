/*
 * Passes trigger hits on this collider to Model_Enermy's slow damage, using the turret variant for
 * turret bullets; other tags are ignored.
 */
using UnityEngine;

public class EnermySlowZone : MonoBehaviour
{

    public Model_Enermy modelEnermy;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            modelEnermy.DamageSlow();
        }
        else if (other.gameObject.tag == "BulletTurret")
        {
            modelEnermy.DamageSlow_Turret();
        }
    }
}
