/*
 * Scrolls the object leftward at a random speed, looping it back to the right.
 */
using UnityEngine;
using DG.Tweening;

public class Cloud : MonoBehaviour {

    private float mySpeed = 1f;

    void Start()
    {
        mySpeed = Random.Range(0.1f, 0.8f);
    } 

	
	void Update () {
        this.transform.Translate(Vector2.left * mySpeed*Time.deltaTime);
        if (this.transform.localPosition.x < -1000)
        {
            // A zero-duration tween jumps instantly to local x 1000 instead of animating there.
            this.transform.DOLocalMoveX(1000, 0);
        }
    }
}
