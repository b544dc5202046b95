/*
 * Pushes a 2D body leftward, starting three seconds after spawn, and throws it upward with a spin
 * when it hits an object named Car_Body.
 */
using System.Collections;
using UnityEngine;

public class ObjectMove : MonoBehaviour
{
    private Rigidbody2D rg;
    private bool _isOn;

    private IEnumerator Start()
    {
        rg = GetComponent<Rigidbody2D>();
        yield return new WaitForSeconds(3f);
        _isOn = true;
    }

    private void FixedUpdate()
    {
        if (_isOn == false)
            return;

        // Applied every physics step, so the speed keeps building rather than staying constant.
        rg.AddForce(Vector2.left * 0.07f, ForceMode2D.Impulse);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "Car_Body")
        {
            Debug.Log("111111");
            
            rg.gravityScale = 0.5f;
            rg.AddForce(Vector2.up * (Random.Range(0.3f, 0.5f)), ForceMode2D.Impulse);
            rg.AddTorque(-0.1f, ForceMode2D.Impulse);
        }
    }
}
