/*
 * Updates the player HUD. Text fields show stat values, and the bars and mini bars take a fill
 * fraction as their x scale. The red dim image flashes or pulses through DOTween fades, and bomb
 * icons brighten up to the bomb count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class View_Player : MonoBehaviour {

    public Image imageHp;
    public Image imageBullet;
    public Image imageHunger;
    public Image imageArmor;

    public Transform Hp_Mini;
    public Transform Armor_Mini;

    public Image[] imageBombs;

    public Text textHp; 
    public Text textBullet;
    public Text textHunger;
    public Text textArmor;

    public Image imageDimRed;

    public void UpdateArmorText(int _value) {
        textArmor.text = _value.ToString();
    }

    /// <summary>
    /// _value is used directly as the x scale, so 0.5 draws a half bar. The same holds for the
    /// bullet, health and hunger bars.
    /// </summary>
    public void UpdateArmorBar(float _value) {
        imageArmor.rectTransform.localScale = new Vector3(_value, 1, 1);
        Armor_Mini.localScale = new Vector3(_value, 1, 1);
    }



	public void UpdateBulletText(int _value) {
       textBullet.text = _value.ToString();
    }

    public void UpdateBulletBar(float _value) {
     imageBullet.rectTransform.localScale = new Vector3(_value, 1, 1);
    }

	public void UpdateHpText(int _value) {
    textHp.text = _value.ToString();
    }

    public void UpdateHealthBar(float _value) {
    imageHp.rectTransform.localScale = new Vector3(_value, 1, 1);
    Hp_Mini.localScale = new Vector3(_value, 1, 1);
    }


	public void UpdateHungerText(int _value) {
    textHunger.text = _value.ToString();
    }

    public void UpdateHungerBar(float _value) {
    imageHunger.rectTransform.localScale = new Vector3(_value, 1, 1);
    }


    /// <summary>
    /// DOKill runs first so repeated calls do not stack loops. The fade then yoyos forever between
    /// the current alpha and 0.2, taking 0.7 s each way, until StopLoopRedDim kills it and fades to
    /// 0.
    /// </summary>
    public void StartLoopRedDim(){
        imageDimRed.DOKill();
        imageDimRed.DOFade(0.2f, 0.7f).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopLoopRedDim(){
        imageDimRed.DOKill();
        imageDimRed.DOFade(0, 0.1f);
    }

    /// <summary>
    /// A single flash: the image fades up to 0.2 alpha over 0.2 s, then a second tween, delayed 0.2
    /// s, brings it back to 0.
    /// </summary>
    public void StartRedDim(){
        imageDimRed.DOFade(0.2f, 0.2f);
        imageDimRed.DOFade(0, 0.2f).SetDelay(0.2f);
    }

    /// <summary>
    /// The first _value icons fade to full alpha and the rest to 0.2. With 3 icons and _value 2,
    /// icons 0 and 1 are lit and icon 2 is dimmed.
    /// </summary>
    public void UpdateBomb(int _value) {

        for (int i = 0; i < imageBombs.Length; i++) {

            if( i < _value ){
                imageBombs[i].DOFade(1, 0.1f);
            }
            else{
                imageBombs[i].DOFade(0.2f, 0.1f);
            }
        }
    }
}
