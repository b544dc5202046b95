/*
 * Drives the title screen. Awake places the title, building layers and buttons at offset start
 * positions, and CutSceneCo fades in from black and moves them back by the same relative amounts
 * as an intro. Afterwards it shows New or Continue depending on saved data, and shows the
 * remove-ads button unless it has been bought. Press-to-play dims the screen and opens ItemPopup,
 * while Continue loads the play scene directly. Escape toggles an exit panel, and a looping
 * coroutine plays ambient effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleController : MonoBehaviour {
    public GameObject buildingFront;
    public GameObject buildingBack;
    public GameObject buildingBg;
    public Image imageTitle;
    public Image imageSubTitle;
    public GameObject imagePressToPlay;
    public GameObject buttonMenu;
    public GameObject buttonClose;
    public Image blackFade;
    public Animator pressAnim;
    public ItemPopup _ItemPopup;

    public GameObject objNew;
    public GameObject objContinue;
    public GameObject objRemoveADButton;
    public Text textContinueInfo;

    // Exit
    public GameObject objExit;
    bool bExit;
    bool bClick;

    void Awake() {
        // WaitForSeconds and the DOTween animations here run on scaled time, so a time scale of 0
        // would freeze the intro.
        Time.timeScale = 1;
        _ItemPopup.gameObject.transform.DOLocalMoveX(1280,0);
        ButtonOut();
        // Zero-duration relative tweens apply these offsets at once. CutSceneCo reverses each one
        // (title -80/+80, buildings -100/+100, -150/+150 and -300/+300), so every element ends
        // where it was placed in the scene.
        imageTitle.transform.DOLocalMoveY(-80,0).SetRelative(true);
        buildingBg.transform.DOLocalMoveY(-100, 0).SetRelative(true);
        buildingBack.transform.DOLocalMoveY(-150, 0).SetRelative(true);
        buildingFront.transform.DOLocalMoveY(-300, 0).SetRelative(true);
        imageTitle.DOFade(0, 0);
        imageSubTitle.DOFade(0, 0);
        blackFade.gameObject.SetActive(true);
        blackFade.DOFade(1, 0);
    }

    // Use this for initialization
    void Start () {
        Fabric.Crashlytics.Crashlytics.SetDebugMode(true);

        if (!GPGSManager.Instance.Authenticated)
            GPGSManager.Instance.Authenticate();

        // Data is loaded here, before CutSceneCo starts, because that coroutine reads
        // gameData.currentDay for the Continue label.
        Singleton<MgrApp>.Instance.LoadData();

        StartCoroutine(CutSceneCo());
        StartCoroutine(SoundCo());
    }

    // Update is called once per frame
    void Update () {
        // GetKey is true on every frame the key is held, so bClick ignores Escape for 0.5 seconds
        // after each toggle; without it one press would flip the panel repeatedly.
        if(!bClick && Input.GetKey(KeyCode.Escape)) {
            bClick = true;
            StartCoroutine(ButtonClickCo());
            if(!bExit) {
                bExit = true;
            }
            else {
                bExit = false;
            }
            objExit.SetActive(bExit);
        }
    }

    IEnumerator ButtonClickCo() {
        yield return new WaitForSeconds(0.5f);
        bClick = false;
    }

    IEnumerator SoundCo() {
        // Waits a random 5 to 10 seconds, plays one of two effects with equal odds, then starts a
        // fresh copy of itself, so it loops until the object is deactivated or destroyed.
        yield return new WaitForSeconds(Random.Range(5f,10f));
        if(Random.value < 0.5f) {
            Singleton<SoundManager>.Instance.PlayEffect("s01_03_01");
        }
        else {
            Singleton<SoundManager>.Instance.PlayEffect("s01_03_02");
        }   
        StartCoroutine(SoundCo());
    }

    IEnumerator CutSceneCo() {
        objRemoveADButton.SetActive(false);
        blackFade.DOFade(0, 2).OnComplete(() =>blackFade.gameObject.SetActive(false));
        // Measured from the start of the coroutine, the sound plays at 1 s, the titles fade in
        // from 1.8 s, the scene slides up from 3.3 s and the menu button slides in at 5.3 s.
        yield return new WaitForSeconds(1);
        Singleton<SoundManager>.Instance.PlayEffect("s02_01");
        yield return new WaitForSeconds(0.8f);
        imageTitle.DOFade(1,1);
        imageSubTitle.DOFade(1,1).SetDelay(0.2f);
        yield return new WaitForSeconds(1.5f);
        imageTitle.transform.DOLocalMoveY(80,2).SetRelative(true).SetEase(Ease.InOutSine);
        buildingBg.transform.DOLocalMoveY(100, 2).SetRelative(true).SetEase(Ease.InOutSine);
        buildingBack.transform.DOLocalMoveY(150, 2).SetRelative(true).SetEase(Ease.InOutSine);
        buildingFront.transform.DOLocalMoveY(300, 2).SetRelative(true).SetEase(Ease.InOutSine);
        yield return new WaitForSeconds(2);
        // This undoes the 80,80 offset that ButtonOut applied in Awake.
        buttonMenu.transform.DOLocalMove(new Vector3(-80, -80, 0), 0.2f).SetEase(Ease.InOutCubic).SetRelative(true);
        
        if (PlayerPrefs.GetInt("RemoveADs", 0) == 0)
        {
            objRemoveADButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ExistData") == 0)
        {
            objNew.SetActive(true);
            objContinue.SetActive(false);
        }
        else
        {
            objNew.SetActive(false);
            objContinue.SetActive(true);
            // For example, a currentDay of 3 gives the label Day3.
            textContinueInfo.text = "Day"+Singleton<MgrApp>.Instance.gameData.currentDay.ToString();
        }

    }

    public void Button_PressToPlay() {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        // bContinueGame is false for a new game here and true in ClickContinue, which skips the
        // popup and the intro scene.
        Singleton<MgrApp>.Instance.bContinueGame = false;
        pressAnim.SetBool("Active",true);
        blackFade.gameObject.SetActive(true);
        blackFade.DOFade(0.8f, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => _ItemPopup.PopupOpen());
    }

    public void ClickContinue()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        Singleton<MgrApp>.Instance.bContinueGame = true;
        SceneManager.LoadScene(GlobalDefines.SCENE_PLAY);
    }

    public void ButtonOut() {
        buttonMenu.transform.DOLocalMove(new Vector3(80, 80, 0), 0).SetRelative(true);
        buttonClose.transform.DOLocalMove(new Vector3(80, 80, 0), 0).SetRelative(true);
    }

    public void MenuButtonIn() {
        buttonMenu.transform.DOLocalMove(new Vector3(-80, -80, 0), 0.2f).SetEase(Ease.InOutCubic).SetRelative(true);
        buttonClose.transform.DOLocalMove(new Vector3(80, 80, 0), 0.2f).SetEase(Ease.InOutCubic).SetRelative(true);
    }

    public void CloseButtonIn() {
        buttonMenu.transform.DOLocalMove(new Vector3(80, 80, 0), 0.2f).SetEase(Ease.InOutCubic).SetRelative(true);
        buttonClose.transform.DOLocalMove(new Vector3(-80, -80, 0), 0.2f).SetEase(Ease.InOutCubic).SetRelative(true);
    }

    public void ClickExitOK()
    {
        Application.Quit();
    }

    public void ClickExitNo()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        objExit.SetActive(false);
        bExit = false;
    }

    public void ClickRemoveAD()
    {
        Singleton<MgrApp>.Instance.PurchaseProduct("item_removead");
    }
}
