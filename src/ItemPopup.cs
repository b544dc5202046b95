/*
 * Runs the slide-in weapon-and-item picker on the title screen. It moves in from x 1280 to 0,
 * tracks whether a gun and an item have each been chosen, and swaps the start button sprite to
 * match. The ObjectActive buttons in the guns and items arrays call GunDeActive or ItemDeActive to
 * clear their group and mark it as chosen. GameStart fades to black and loads the intro scene only
 * once both groups are chosen, and TitleController opens the popup and swaps its corner buttons on
 * open and close.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class ItemPopup : MonoBehaviour {
    public TitleController _TitleController;
    public Image blackFadeFront;
    public Image blackFadeBack;
    public Image startButton;
    private bool _isOpen = false;
    private bool _isStart = false;
    public GameObject[] guns;
    public GameObject[] items;
    public bool _isGunActive = false;
    public bool _isItemActive = false;

    public Sprite defultStart;
    public Sprite activeStart;

    public void PopupOpen() {
        if(!_isOpen) {
            _isOpen = true;
            _TitleController.CloseButtonIn();

            transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.InOutCubic);
        }
    }

    public void PopupClose() {
        if(_isOpen) {
            _isOpen = false;
            _TitleController.MenuButtonIn();
            _TitleController.pressAnim.SetBool("Active",false);
            transform.DOLocalMoveX(1280, 0.2f).SetEase(Ease.InOutCubic);    
            // GunDeActive and ItemDeActive clear every selection but also set their flags to true,
            // so the flags are reset to false only after these calls; reversing the order would
            // leave both groups counted as chosen.
            GunDeActive();
            ItemDeActive();
            _isGunActive = false;
            _isItemActive = false;
            StartButtonActive();
            blackFadeBack.DOFade(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => blackFadeBack.gameObject.SetActive(false));
        }
    }

    public void GameStart() {
        // _isStart stops repeated taps during the 1.5 second fade from loading the scene a second
        // time.
        if(!_isStart && _isGunActive && _isItemActive) {
            Analytics.CustomEvent("GameStart");
            Analytics.CustomEvent("MainWeaponType " + Singleton<MgrApp>.Instance.indexMainWeaponType);
            Analytics.CustomEvent("SubWeaponType " + Singleton<MgrApp>.Instance.indexSubWeaponType);
            Singleton<SoundManager>.Instance.PlayEffect("s01_01");
            _isStart = true;
            blackFadeFront.gameObject.SetActive(true);
            blackFadeFront.DOFade(1, 1.5f).OnComplete(() => SceneManager.LoadScene(GlobalDefines.SCENE_INTRO_PLAY));
        }
    }

    public void GunDeActive(){
        _isGunActive = true;
        for(var i = 0; i < guns.Length; i++) {
            guns[i].gameObject.GetComponent<ObjectActive>().DeActive();
        }
        Singleton<SoundManager>.Instance.PlayEffect("s06_04");
        StartButtonActive();
    }

    public void ItemDeActive() {
        _isItemActive = true;
        for(var i = 0; i < items.Length; i++) {
            items[i].gameObject.GetComponent<ObjectActive>().DeActive();
        }
        StartButtonActive();
    }

    void StartButtonActive() {
        if(_isGunActive && _isItemActive) {
            startButton.sprite = activeStart;
        }
        else {
            startButton.sprite = defultStart;
        }
    }
}
