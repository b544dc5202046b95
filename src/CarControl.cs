/*
 * Plays a timed intro scene: it fades a black overlay, moves a car marker, ramps the engine sound
 * and drives the wheel joints, then loads the play scene. Start runs every step in order, using
 * waits between them. FixedUpdate applies the shared moveSpeed to each wheel motor. Once
 * CarFrontMove is launched, it lowers moveSpeed and stops myCar from following carPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class CarControl : MonoBehaviour
{
    public bool _isEngineMotionOn = true;
    public GameObject frontWheel;
    public GameObject backWheel;
    public GameObject myCar;
    public GameObject carPos;
    public Image blackFade;
    public GameObject carBody;
    public float rotateSpeed;
    public GameObject imageCysaVik;
    public GameObject imagedeathCity;
    WheelJoint2D[] wheels;
    bool _carMove;
    /// <summary>
    /// Only carMaxSpeed has an initializer. CarFrontMove lowers moveSpeed by carSpeed until it is
    /// no longer above carMaxSpeed.
    /// </summary>
    public float moveSpeed, carSpeed , carMaxSpeed = -1000;
    bool _isCarposOn = true;
    Vector3 velocity = Vector3.zero;
    public AudioSource carSound;
    IEnumerator Start()
    {
        wheels = carBody.GetComponents<WheelJoint2D>();
        // Duration 0 makes the overlay opaque at once, so the 2 s tween fades the scene in from
        // black.
        blackFade.DOFade(1f, 0);
        imageCysaVik.GetComponent<SpriteRenderer>().DOFade(0, 0);
        blackFade.DOFade(0, 2).SetEase(Ease.Linear);

        StartCoroutine(EngineMotionOn());
        carPos.transform.DOMoveX(0.53f, 3).SetEase(Ease.OutCubic);

        // Timeline from here: the sound rises at 1 s, carPos returns at 3.5 s, the city slides at
        // 5.5 s, the car launches at 9.5 s, the screen blacks out at 13.5 s and the scene loads at
        // 16.5 s.
        yield return new WaitForSeconds(1);

        DOTween.To(() =>
        {
            return carSound.volume;
        }, x =>
        {
            carSound.volume = x;
        }, 1f, 3).SetEase(Ease.OutCubic);



        yield return new WaitForSeconds(2.5f);


        carPos.transform.DOMoveX(-2.53f, 2).SetEase(Ease.OutCubic);


        yield return new WaitForSeconds(2f);

        imagedeathCity.transform.DOLocalMoveX(-19f, 8).SetEase(Ease.Linear);

        yield return new WaitForSeconds(4);
        StartCoroutine(CarFrontMove(carSpeed));

        DOTween.To(() =>
        {
            return carSound.pitch;
        }, x =>
        {
            carSound.pitch = x;
        }, 2f, 6).SetEase(Ease.Linear);

        DOTween.To(() =>
        {
            return carSound.volume;
        }, x =>
        {
            carSound.volume = x;
        }, 0f, 5).SetEase(Ease.OutCubic).SetDelay(2);

        yield return new WaitForSeconds(4);

        blackFade.DOFade(1, 1.5f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(GlobalDefines.SCENE_PLAY);
    }
    public void ClickSkip()
    {
        SceneManager.LoadScene(GlobalDefines.SCENE_PLAY);
    }


    /// <summary>
    /// Each decrement is followed by two yields, so one happens every other frame. For example,
    /// from 0 with carSpeed 10, moveSpeed reaches -1000 after 100 decrements. It can end below
    /// carMaxSpeed when carSpeed does not divide the gap evenly.
    /// </summary>
    IEnumerator CarFrontMove(float carSpeed)
    {
        _carMove = true;
        _isCarposOn = false;
        while (_carMove)
        {
            if (moveSpeed > carMaxSpeed)
            {
                moveSpeed -= carSpeed;
                yield return null;

            }
            yield return null;
        }
    }

    void FixedUpdate()
    {
        foreach (var wheel in wheels)
        {
            // JointMotor2D is a struct, so the copy is edited and then assigned back.
            var tempMotor = wheel.motor;
            tempMotor.motorSpeed = moveSpeed * 0.99f;


            wheel.motor = tempMotor;
            wheel.useMotor = true;

        }

        if (_isCarposOn)
        {
            Vector3 temp = carPos.transform.position;
            temp.y = carBody.transform.position.y;
            // Takes carPos's x and z but carBody's y, with a 1 s smooth time.
            myCar.transform.position = Vector3.SmoothDamp(myCar.transform.position, temp, ref velocity, 1);
        }

        frontWheel.transform.Rotate(-Vector3.forward * rotateSpeed * Time.fixedDeltaTime);
        backWheel.transform.Rotate(-Vector3.forward * rotateSpeed * Time.fixedDeltaTime);
        // Hides the car body once it is past x 15.35.
        if(carBody.transform.position.x > 15.35f)
        {
            carBody.SetActive(false);
        }
    }
    IEnumerator EngineMotionOn()
    {
        while (true)
        {
            if (_isEngineMotionOn)
            {
                carBody.transform.DOLocalMoveY(0.005f, 0.1f).SetEase(Ease.InCubic).SetRelative();
                yield return new WaitForSeconds(0.15f);
                carBody.transform.DOLocalMoveY(0.005f, 0.1f).SetEase(Ease.OutCubic).SetRelative();
                yield return new WaitForSeconds(0.15f);
            }
            yield return null;
        }

    }
}
