/*
 * Handles one selectable gun or item button. On release it asks ItemPopup to clear its whole
 * group, then activates itself: it shows its active sprite, plays a sound and writes its indexType
 * into MgrApp as the main or sub weapon type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ObjectActive : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    public int indexType;
    public Sprite activeImage;
    public Sprite deActiveImage;
    public bool _isGun;
    [HideInInspector]
    public bool _isActive = false;
    Image myImage;
    private ItemPopup _ItemPopup;
    // Use this for initialization
    void Start () {
        _ItemPopup = GameObject.FindGameObjectWithTag("Popup").GetComponent<ItemPopup>();
        myImage = GetComponent<Image>();
    }

    public void Active() {
        if(!_isActive) {
            _isActive = true;
            myImage.sprite = activeImage;
            if(_isGun) {
                Singleton<SoundManager>.Instance.PlayEffect("s06_04");
                Singleton<MgrApp>.Instance.indexMainWeaponType = indexType;
            }              
            else {
                if(indexType == 4) 
                    Singleton<SoundManager>.Instance.PlayEffect("s06_05");
                else    
                    Singleton<SoundManager>.Instance.PlayEffect("s06_03");            
                Singleton<MgrApp>.Instance.indexSubWeaponType = indexType;
            }
        }
    }

    public void DeActive() {
        if(_isActive) {
            _isActive = false;
            myImage.sprite = deActiveImage;
        }
    }

    public void OnPointerDown(PointerEventData data) {
        myImage.DOColor(new Color(0.8f,0.8f,0.8f,1), 0.1f);
    }

    public void OnPointerUp(PointerEventData data) {  
        myImage.DOColor(new Color(1,1,1,1), 0.1f);
        // The group is cleared before Active runs, so this button ends up the only active one.
        // Tapping an already active button resets _isActive first, so Active runs again and
        // repeats its sound and its write to MgrApp.
        if(_isGun) {
            _ItemPopup.GunDeActive();
        }              
        else {
            _ItemPopup.ItemDeActive();
        }
        Active();
    }
}
