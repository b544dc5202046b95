/*
 * Plays a scripted car visit: the car enters from 10 units left of a target and stops, the
 * target's first two children are hidden, and the car leaves 10 units right and is deactivated.
 * Engine sound and the Move animator flag bracket each one-second tween. StartCarMove must be
 * called after Start, which caches the car's AudioSource and the Animator on its first child.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class View_CarMove : MonoBehaviour
{
    public GameObject objCar;
    public GameObject objTarget;
    private AudioSource audioSourceCar;
    private Animator animatorCar;

    // Start is called before the first frame update
    private void Start()
    {
        audioSourceCar = objCar.GetComponent<AudioSource>();
        animatorCar = objCar.transform.GetChild(0).GetComponent<Animator>();
    }

    public void StartCarMove()
    {
        StartCoroutine(CarMoveCo());
    }

    private IEnumerator CarMoveCo()
    {
        // The target is placed first, since both tween endpoints are measured from its position.
        objTarget.transform.position = new Vector3(0, -1.15f, 0);
        yield return new WaitForSeconds(1f);
        Singleton<SoundManager>.Instance.PlayEffect("s03_17");
        yield return new WaitForSeconds(2f);
        audioSourceCar.Play();

        var _pos = objTarget.transform.position;
        _pos.x -= 10;
        objCar.transform.position = _pos;
        objCar.SetActive(true);
        objCar.transform.DOMove(objTarget.transform.position, 1).SetEase(Ease.Linear);
        animatorCar.SetBool("Move", true);
        // Matches the one-second DOMove, so the animation and engine sound stop as the car
        // arrives.
        yield return new WaitForSeconds(1f);
        animatorCar.SetBool("Move", false);
        audioSourceCar.Stop();
        yield return new WaitForSeconds(0.5f);
        Singleton<SoundManager>.Instance.PlayEffect("s03_17_01");

        yield return new WaitForSeconds(2f);
        audioSourceCar.Play();
        objTarget.transform.GetChild(0).gameObject.SetActive(false);
        objTarget.transform.GetChild(1).gameObject.SetActive(false);

        _pos = objTarget.transform.position;
        _pos.x += 10;
        objCar.transform.DOMove(_pos, 1).SetEase(Ease.Linear);
        animatorCar.SetBool("Move", true);
        yield return new WaitForSeconds(1f);
        audioSourceCar.Stop();
        animatorCar.SetBool("Move", false);
        objCar.SetActive(false);
    }
}
