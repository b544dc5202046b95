/*
 * Drives the in-game HUD and menus from Controller_Game's state: day, stage and zombie-count
 * labels, coin text, stage item icons, the upgrade menu and a fading intro banner. ResetData,
 * NextStage and NextNewStage close the menu by fading its CanvasGroup and turning off raycast
 * blocking, refresh the labels, and fade the intro in and out with DOTween. ClearStage opens the
 * menu, decides whether the reward-ad offer shows and fills in upgrade prices. The remaining
 * public methods are small label or icon updates called as counts and items change.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class View_Game : MonoBehaviour
{
    public UnityEngine.UI.Text textCoin, textDay, textStage, textEnermy;
    public UnityEngine.UI.Text textUpgradeDes01, textUpgradeDes02, textUpgradeDes03, textUpgradeDes04, textUpgradeDes05;
    public UnityEngine.UI.Text textUpgradeLv01, textUpgradeLv02, textUpgradeLv03, textUpgradeLv04, textUpgradeLv05;
    public UnityEngine.UI.Text textUpgradeCost01, textUpgradeCost02, textUpgradeCost03, textUpgradeCost04, textUpgradeCost05;
    public Text textUpgradeCoin, textDeadRecord, textRewardAdMoney, textFullMagazine;
    /// <summary>
    /// Parallel to Controller_Game.StageItems: ResetData shows icon i only when flag i is set, so
    /// that array needs at least as many entries.
    /// </summary>
    public Image[] imageStageItems;
    public GameObject objClearStage, objSoundOn, objSoundOff, objRewardAd;
    /// <summary>
    /// Fading alpha alone leaves the menu clickable, so each fade also sets blocksRaycasts.
    /// </summary>
    public CanvasGroup cavasGroupMenu, cavasGroupIntro;
    public Text textDayIntro, textStageIntro;
    public View_CarMove scriptCarMove;
    public GameObject objPlayer;

    void Start()
    {
        textDay.text = "DAY " + Controller_Game.Instance.currentDay;
        textStage.text = "STAGE " + Controller_Game.Instance.currentCity;
        textEnermy.text = "ZOMBIE : " + Controller_Game.Instance.killedMonster;
        textEnermy.text += "/" + Controller_Game.Instance.totalCountMonster;
        // All item icons start hidden; ResetData and UpdateStageItem show them later.
        ResetStageItem();
    }

    public void ResetData()
    {
        cavasGroupMenu.DOFade(0f, 0.5f);
        cavasGroupMenu.blocksRaycasts = false;
        
        textDay.text = "DAY " + Controller_Game.Instance.currentDay;
        textStage.text = "STAGE " + Controller_Game.Instance.currentCity;
        textEnermy.text = "ZOMBIE : " + Controller_Game.Instance.killedMonster;
        textEnermy.text += "/" + Controller_Game.Instance.totalCountMonster;
        
        UpdateCoinText(Controller_Game.Instance.coin);
        for(int i = 0; i < imageStageItems.Length; i++)
        {
            if(Controller_Game.Instance.StageItems[i])
            {
                imageStageItems[i].gameObject.SetActive(true);
            }
            else
            {
                imageStageItems[i].gameObject.SetActive(false);
            }
        }

        textDayIntro.text = "DAY " + Controller_Game.Instance.currentDay;
        textStageIntro.text = "STAGE " + Controller_Game.Instance.currentCity;
        // Fades in over 0.5 s. The fade out waits 2 s, so it starts after the fade in has ended,
        // and takes 1 s.
        cavasGroupIntro.DOFade(1f, 0.5f);
        cavasGroupIntro.DOFade(0f, 1f).SetDelay(2f);

        Singleton<SoundManager>.Instance.PlayEffect("s05_01");
    }


    /// <summary>
    /// Shows the stage and day reached in the death record and posts the day number, not the stage,
    /// to the leaderboard.
    /// </summary>
    public void DeadRecordDay()
    {
        string _day = Controller_Game.Instance.currentDay.ToString();
        string _stage = Controller_Game.Instance.currentCity.ToString();
        textDeadRecord.text = "STAGE " + _stage;
        textDeadRecord.text += " DAY " + _day;

        GPGSManager.Instance.PostToLeaderboard(Controller_Game.Instance.currentDay);
    }

    /// <summary>
    /// Advances to the next day within the same city: only the labels, the intro and the zombie
    /// counter change. Unlike NextNewStage, there is no car sequence or map rebuild.
    /// </summary>
    public void NextStage()
    {
        cavasGroupMenu.DOFade(0f, 0.3f);
        cavasGroupMenu.blocksRaycasts = false;

        string _day = Controller_Game.Instance.currentDay.ToString();
        string _stage = Controller_Game.Instance.currentCity.ToString();
        textDay.text = "DAY " + _day;
        textStage.text = "STAGE " + _stage;
        textDayIntro.text = "DAY " + _day;
        textStageIntro.text = "STAGE " + _stage;

        cavasGroupIntro.DOFade(1f, 0.8f);
        // The fade out is delayed 0.5 s, which is before the 0.8 s fade in ends.
        cavasGroupIntro.DOFade(0f, 1f).SetDelay(0.5f);
        Singleton<SoundManager>.Instance.PlayEffect("s05_01");

        UpdateEnermy();
    }

    public void NextNewStage()
    {
        StartCoroutine(NewStageCo());
    }

    IEnumerator NewStageCo()
    {
        // The menu fade waits 0.5 s, but raycasts are cut off at once, so no button can be pressed
        // during the car sequence.
        cavasGroupMenu.DOFade(0f, 0.3f).SetDelay(0.5f);
        cavasGroupMenu.blocksRaycasts = false;

        // Player input is paused for the 7.5 s given to the car move, then resumed before the
        // intro plays.
        Controller_Game.Instance.player.PauseController();
        scriptCarMove.StartCarMove();
        yield return new WaitForSeconds(7.5f);
        Controller_Game.Instance.player.ResumeController();

        string _day = Controller_Game.Instance.currentDay.ToString();
        string _stage = Controller_Game.Instance.currentCity.ToString();
        textDay.text = "DAY " + _day;
        textStage.text = "STAGE " + _stage;
        textDayIntro.text = "DAY " + _day;
        textStageIntro.text = "STAGE " + _stage;

        cavasGroupIntro.DOFade(1f, 0.8f);
        cavasGroupIntro.DOFade(0f, 1f).SetDelay(2f);
        Singleton<SoundManager>.Instance.PlayEffect("s05_01");

        // Waits while the intro fades in before ResetDay and InitMap rebuild the stage.
        // UpdateEnermy runs last, so the counter reads the values they leave.
        yield return new WaitForSeconds(0.7f);
        Controller_Game.Instance.ResetDay();
        Controller_Game.Instance.mgrMap.InitMap();
        UpdateEnermy();
    }

    public void ClearStage()
    {
        cavasGroupMenu.DOFade(1f, 0.5f);
        cavasGroupMenu.blocksRaycasts = true;
        // RewardAD 0, which is also the default, always offers the ad. A value of 1 offers it only
        // on days divisible by 5 and sets the pref back to 0; e.g. day 10 shows it and day 12
        // hides it. Other values leave the button as it was.
        if (PlayerPrefs.GetInt("RewardAD", 0) == 1)
        {
            if (Controller_Game.Instance.currentDay % 5 == 0)
            {
                PlayerPrefs.SetInt("RewardAD", 0);
                objRewardAd.SetActive(true);
            }
            else
            {
                objRewardAd.SetActive(false);
            }
        }
        else if (PlayerPrefs.GetInt("RewardAD", 0) == 0)
        {
            objRewardAd.SetActive(true);
        }

        // Must come after the button toggle, since UpdateUpgradeCoin prices the reward only when
        // objRewardAd is active.
        UpdateUpgradeCoin();
    }

    public void UpdateUpgradeCoin()
    {
        // statLevel is read at index 0 for health, 1 for magazine, 2 for damage and 4 for armor;
        // index 3 and the 04 labels are not touched here.
        int[] stats = Controller_Game.Instance.player.model.statLevel;
        int _totalCoin = 0;

        // Each upgrade costs 1000 plus 500 per level, e.g. 2500 at level 3, and its value is the
        // base plus one step per level. The "n0" format prints thousands separators and no
        // decimals.
        int Cost01 = 1000 + (stats[0] * 500);
        _totalCoin += Cost01;
        textUpgradeCost01.text = Cost01.ToString("n0");
        int Des01 = Controller_Game.Instance.player.model.originHealth + (stats[0] * Controller_Game.Instance.player.model.addHealth);
        textUpgradeDes01.text = "Health " + Des01;
        textUpgradeLv01.text = "Lv." + stats[0];

        int Cost02 = 1000 + (stats[1] * 500);
        _totalCoin += Cost02;
        textUpgradeCost02.text = Cost02.ToString("n0");
        int Des02 = Controller_Game.Instance.player.model.originBullet + (stats[1] * Controller_Game.Instance.player.model.addMagazine);
        textUpgradeDes02.text = "Magazine " + Des02;
        textUpgradeLv02.text = "Lv." + stats[1];

        int Cost03 = 1000 + (stats[2] * 500);
        _totalCoin += Cost03;
        textUpgradeCost03.text = Cost03.ToString("n0");
        int Des03 = Controller_Game.Instance.player.model.originAttackDamage + (stats[2] * Controller_Game.Instance.player.model.addDamage);
        textUpgradeDes03.text = "Damage " + Des03;
        textUpgradeLv03.text = "Lv." + stats[2];

        int Cost05 = 1000 + (stats[4] * 500);
        _totalCoin += Cost05;
        textUpgradeCost05.text = Cost05.ToString("n0");
        int Des05 = Controller_Game.Instance.player.model.originArmor + (stats[4] * Controller_Game.Instance.player.model.addArmor);
        textUpgradeDes05.text = "Armor " + Des05;
        textUpgradeLv05.text = "Lv." + stats[4];

        // The full magazine price is 500 plus 500 per city, e.g. 2000 in city 3.
        int _cost = 500 + (500 * Controller_Game.Instance.currentCity);
        textFullMagazine.text = _cost.ToString("n0");

        if (objRewardAd.activeSelf)
        {
            // The reward is 10000 plus 5000 per city after the first, e.g. 20000 in city 3; from
            // city 9 on it is capped at 50000.
            Controller_Game.Instance.rewardCoin = 10000 + (int)(10000f * (Controller_Game.Instance.currentCity - 1f) * 0.5f);
            if (Controller_Game.Instance.rewardCoin >= 50000) Controller_Game.Instance.rewardCoin = 50000;
            textRewardAdMoney.text = "$ " + Controller_Game.Instance.rewardCoin.ToString("n0");
        }
    }

    /// <summary>
    /// Keeps the HUD coin label and the upgrade menu coin label in step.
    /// </summary>
    public void UpdateCoinText(int _value)
    {
        textCoin.text = _value.ToString("n0");
        textUpgradeCoin.text = _value.ToString("n0");
    }

    public void UpdateStageItem(int _value)
    {
        // _value indexes imageStageItems directly and must be within its length.
        imageStageItems[_value].gameObject.SetActive(true);
    }

    public void UpdateEnermy()
    {
        textEnermy.text = "ZOMBIE : " + Controller_Game.Instance.killedMonster;
        textEnermy.text += "/" + Controller_Game.Instance.totalCountMonster;
    }

    public void ResetStageItem()
    {
        for (int i = 0; i < imageStageItems.Length; i++)
        {
            imageStageItems[i].gameObject.SetActive(false);
        }
    }
}
