/*
 * Passes trigger hits on this collider to Model_Enermy's body damage, using the turret variant for
 * turret bullets; other tags are ignored.
 */
using UnityEngine;

public class EnermyBodyZone : MonoBehaviour
{

    public Model_Enermy modelEnermy;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            modelEnermy.DamageBody();
        }
        else if (other.gameObject.tag == "BulletTurret")
        {
            modelEnermy.DamageBody_Turret();
        }
    }
}
