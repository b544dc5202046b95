/*
 * Slides the object left at 18 units per second and destroys it after one second, about 18 units
 * of travel.
 */
using System.Collections;
using UnityEngine;

public class Objects : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    private void FixedUpdate()
    {
        transform.Translate(Vector3.left * 18f * Time.fixedDeltaTime);
    }
}
