/*
 * Runs one play session: it starts a new run or restores a saved one, advances days and cities,
 * sells stat upgrades for coins, and drives the pause menu, sound toggles, ads and weather sounds.
 * Start picks LoadGameData or ResetData from MgrApp's bContinueGame flag. Both paths end in a
 * coroutine that, half a second later, resets the day, builds the map and refreshes the view.
 * Kills reported through AddKilledMonster start ProcessClearDay once the day's target is met.
 * NextStage then moves to the next day, or to the next city once every StageItems flag is set, and
 * saves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class Controller_Game : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this; each newly awoken instance replaces the previous value.
    /// </summary>
    public static Controller_Game Instance;
    public View_Game view;
    public Controller_Player player;
    public Manager_Enermy mgrEnermy;
    public Manager_Map mgrMap;
    public GameObject objMenuPopup;

    public int currentDay = 1;
    public int currentCity = 1;
    public int coin = 10000;

    /// <summary>
    /// Kills for the current day only; ResetDay zeroes it and CheckClearDay compares it with
    /// mgrEnermy.totalCountEnermy.
    /// </summary>
    public int killedMonster;
    /// <summary>
    /// Copy of the enemy total, taken in ResetDay right after mgrEnermy.ResetData.
    /// </summary>
    public int totalCountMonster;

    public int rewardCoin;

    /// <summary>
    /// One flag per collectible city item, set by GetStageItem and cleared by ClearCityItem.
    /// Several loops here index 0 to 4 directly, so the array needs at least five entries.
    /// </summary>
    public bool[] StageItems;

    /// <summary>
    /// When true, kills are counted but never start ProcessClearDay, and RestartGame clears
    /// bContinueGame before reloading.
    /// </summary>
    public bool bSimulationMode;

    /// <summary>
    /// Set when GenerateStageItemIndex draws an index and cleared again by ResetDay.
    /// </summary>
    public bool bDropCityItem;

    /// <summary>
    /// ProcessSoundCo only picks indices 0 and 1, so at least two clips are required.
    /// </summary>
    public AudioClip[] audioClipWeather;

    private AudioSource myAudioSource;

    /// <summary>
    /// Filled in Awake from components on this same GameObject and kept out of Unity serialization.
    /// </summary>
    [System.NonSerialized] public Google2u.system dbSystem;
    [System.NonSerialized] public Google2u.weapon dbWeapon;
    [System.NonSerialized] public Google2u.monster dbMonster;
    [System.NonSerialized] public Google2u.stage dbStage;

    /// <summary>
    /// True while the pause menu is open; Escape uses it to choose between ClickMenu and
    /// ClickCloseMenu.
    /// </summary>
    private bool bOpenMenu;

    /// <summary>
    /// Escape debounce: set on press and cleared 0.5 s later by ButtonClickCo.
    /// </summary>
    private bool bClick;

    private void Awake()
    {
        Instance = this;
        // timeScale is global, and ClickMenu sets it to 0 while RestartGame and ClickExit load
        // scenes without restoring it; resetting it here keeps a scene loaded from the open menu
        // from starting frozen.
        Time.timeScale = 1f;
        myAudioSource = GetComponent<AudioSource>();

        dbSystem = GetComponent<Google2u.system>();
        dbWeapon = GetComponent<Google2u.weapon>();
        dbMonster = GetComponent<Google2u.monster>();
        dbStage = GetComponent<Google2u.stage>();
    }

    private void Start()
    {
        // Cleared right after the choice, so a later load of this scene starts fresh unless the
        // flag is set again.
        if (Singleton<MgrApp>.Instance.bContinueGame)
        {
            LoadGameData();
        }
        else
        {
            ResetData();
        }

        Singleton<MgrApp>.Instance.bContinueGame = false;

        Singleton<MgrApp>.Instance.SetSound();

        StartCoroutine(ProcessSoundCo());
    }

    private void Update()
    {
        // GetKey stays true on every frame the key is held, so without bClick a held Escape would
        // toggle the menu each frame.
        if (!bClick && Input.GetKey(KeyCode.Escape))
        {
            bClick = true;
            StartCoroutine(ButtonClickCo());
            if (!bOpenMenu)
            {
                ClickMenu();
            }
            else
            {
                ClickCloseMenu();
            }
        }
    }

    private IEnumerator ButtonClickCo()
    {
        // Realtime wait because ClickMenu sets timeScale to 0; a scaled wait would never finish
        // while the menu is open, and Escape could not close it.
        yield return new WaitForSecondsRealtime(0.5f);
        bClick = false;
    }

    public void ResetData()
    {
        // Clears the flag ClickRewardAD sets, so the first ClickRewardAD of a new run again sets
        // it and hides view.objRewardAd.
        PlayerPrefs.SetInt("RewardAD", 0);

        currentDay = 1;
        currentCity = 1;
        killedMonster = 0;
        coin = 0;

        // The rest of the setup waits 0.5 s of scaled time; until then the day, map and view keep
        // their previous state.
        StartCoroutine(ResetDataCo());
    }

    private IEnumerator ResetDataCo()
    {
        yield return new WaitForSeconds(0.5f);
        // ResetDay runs after the model reset, so EnablePlayer, CheckBullet and CheckGun act on
        // the reset model.
        player.model.GetDataFromDB();
        player.model.ResetData();
        ResetDay();
        mgrMap.InitMap();
        view.ResetData();
    }

    /// <summary>
    /// Same sequence as ResetDataCo without the model calls. LoadGameData has already made them
    /// before writing the saved values, and repeating them here would run after those writes.
    /// </summary>
    private IEnumerator LoadDataCo()
    {
        yield return new WaitForSeconds(0.5f);
        ResetDay();
        mgrMap.InitMap();
        view.ResetData();
    }

    public void ResetDay()
    {
        bDropCityItem = false;
        killedMonster = 0;
        mgrEnermy.ResetData();
        // Read after mgrEnermy.ResetData so it holds the new day's total, not the previous one.
        totalCountMonster = mgrEnermy.totalCountEnermy;
        mgrMap.SetWeather();

        player.model.EnablePlayer();
        player.CheckBullet();
        player.model.CheckGun();
    }

    public void LoadGameData()
    {
        // When PlayerPrefs holds no nonzero ExistData entry, the run starts fresh through
        // ResetData instead.
        if (PlayerPrefs.GetInt("ExistData", 0) == 0)
        {
            ResetData();
            return;
        }

        Singleton<MgrApp>.Instance.LoadData();

        Debug.Log("LoadGameData");

        // The model is set up and reset first so that the saved fields written below take
        // precedence over whatever those calls set.
        player.model.GetDataFromDB();
        player.model.ResetData();

        currentCity = Singleton<MgrApp>.Instance.gameData.currentCity;
        currentDay = Singleton<MgrApp>.Instance.gameData.currentDay;

        player.model.indexMainWeapon = Singleton<MgrApp>.Instance.gameData.indexMainWeaponType;
        player.model.indexSubWeapon = Singleton<MgrApp>.Instance.gameData.indexSubWeaponType;

        coin = Singleton<MgrApp>.Instance.gameData.coin;

        player.model.hunger = Singleton<MgrApp>.Instance.gameData.hunger;
        player.model.countBomb = Singleton<MgrApp>.Instance.gameData.bomb;

        // Index i serves both cityItems and statLevel. A stored 1 means collected and any other
        // value means not; the bound of 5 requires five entries in every array involved.
        for (var i = 0; i < 5; i++)
        {
            if (Singleton<MgrApp>.Instance.gameData.cityItems[i] == 1)
                StageItems[i] = true;
            else
                StageItems[i] = false;

            player.model.statLevel[i] = Singleton<MgrApp>.Instance.gameData.statLevel[i];
        }

        // Kills are not restored, so a loaded day starts counting from zero.
        killedMonster = 0;
        player.model.SetWeaponData();

        player.model.ApplyStatLevel();
        // Health, armor and bullets are written once the upgraded totals stand, since
        // SetWeaponData refills the magazine and its HUD refresh clamps them to the totals in force.
        player.model.health = Singleton<MgrApp>.Instance.gameData.health;
        player.model.armor = Singleton<MgrApp>.Instance.gameData.armor;
        player.model.countBullet = Singleton<MgrApp>.Instance.gameData.bullet;
        player.ResetData();

        StartCoroutine(LoadDataCo());
    }

    /// <summary>
    /// Writes the same fields LoadGameData reads, with the same 1/0 encoding for city items, so a
    /// field added to one must be added to the other. In this file only NextStage calls it.
    /// </summary>
    public void SaveGameData()
    {
        Singleton<MgrApp>.Instance.gameData.state = 1;

        Singleton<MgrApp>.Instance.gameData.currentCity = currentCity;
        Singleton<MgrApp>.Instance.gameData.currentDay = currentDay;
        Singleton<MgrApp>.Instance.gameData.indexMainWeaponType = player.model.indexMainWeapon;
        Singleton<MgrApp>.Instance.gameData.indexSubWeaponType = player.model.indexSubWeapon;
        Singleton<MgrApp>.Instance.gameData.coin = coin;
        Singleton<MgrApp>.Instance.gameData.health = player.model.health;
        Singleton<MgrApp>.Instance.gameData.bullet = player.model.countBullet;

        Singleton<MgrApp>.Instance.gameData.armor = player.model.armor;
        Singleton<MgrApp>.Instance.gameData.hunger = player.model.hunger;
        Singleton<MgrApp>.Instance.gameData.bomb = player.model.countBomb;

        for (var i = 0; i < 5; i++)
        {
            if (StageItems[i])
                Singleton<MgrApp>.Instance.gameData.cityItems[i] = 1;
            else
                Singleton<MgrApp>.Instance.gameData.cityItems[i] = 0;

            Singleton<MgrApp>.Instance.gameData.statLevel[i] = player.model.statLevel[i];
        }

        Singleton<MgrApp>.Instance.SaveData();
    }

    /// <summary>
    /// NextStage and CheckClearCity compare this count with StageItems.Length to detect a completed
    /// city.
    /// </summary>
    public int CheckCityItem()
    {
        var count = 0;

        for (var i = 0; i < StageItems.Length; i++)
        {
            if (StageItems[i])
            {
                count++;
            }
        }

        return count;
    }

    public void ClearCityItem()
    {
        for (var i = 0; i < StageItems.Length; i++)
        {
            StageItems[i] = false;
        }

        view.ResetStageItem();
    }

    /// <summary>
    /// Returns a free slot: a random start, then a forward scan that wraps to 0. With flags
    /// F,T,T,F,F and a draw of 1, slots 1 and 2 are taken and 3 is returned. If every flag is set,
    /// the scan finds nothing and 0 is returned.
    /// </summary>
    public int GenerateStageItemIndex()
    {
        bDropCityItem = true;
        // The int overload excludes the upper bound, so draws run from 0 to 4.
        var index = Random.Range(0, 5);

        if (StageItems[index] == false)
        {
            return index;
        }
        else
        {
            for (var i = 0; i < StageItems.Length; i++)
            {
                index++;
                if (index >= StageItems.Length)
                    index = 0;

                if (StageItems[index] == false)
                {
                    return index;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// _value must be a valid StageItems index.
    /// </summary>
    public void GetStageItem(int _value)
    {
        StageItems[_value] = true;
        view.UpdateStageItem(_value);
    }

    public void AddCoin(int _value)
    {
        coin += _value;
        view.UpdateCoinText(coin);
    }

    public void AddKilledMonster()
    {
        killedMonster++;
        view.UpdateEnermy();

        if (bSimulationMode)
            return;

        if (CheckClearDay())
        {
            // Started by name so it can be stopped by name: a kill past the target starts the
            // sequence again instead of queueing a second one.
            StopCoroutine("ProcessClearDay");
            StartCoroutine("ProcessClearDay");
        }
    }

    public bool CheckClearDay()
    {
        if (mgrEnermy.totalCountEnermy <= killedMonster)
        {
            return true;
        }

        return false;
    }

    public bool CheckClearCity()
    {
        if (CheckCityItem() == StageItems.Length)
        {
            return true;
        }

        return false;
    }

    private IEnumerator ProcessClearDay()
    {
        // Scaled wait, so an open pause menu also holds back the clear screen.
        yield return new WaitForSeconds(3f);

        view.ClearStage();
        player.PauseController();
        Manager_MemoryPooling.Instance.ClearItem_Enermy();

        // Only these exact days unlock an achievement; every cleared day still sends the analytics
        // event and posts currentDay to the leaderboard.
        if (currentDay == 5) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_5");
        else if (currentDay == 10) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_10");
        else if (currentDay == 20) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_20");
        else if (currentDay == 30) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_30");
        else if (currentDay == 50) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_50");
        else if (currentDay == 100) GPGSManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAY_100");

        Analytics.CustomEvent("Day " + currentDay.ToString());

        GPGSManager.Instance.PostToLeaderboard(currentDay);
    }

    public void NextStage()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s04_03");
        // The day is raised before the checks, so the ad test uses the new day: reaching day 8
        // gives 8 % 4 == 0 and then a 50% chance.
        currentDay++;

        // With every item collected the city advances and items are cleared; this path skips
        // ResetDay and mgrMap.InitMap.
        if (CheckCityItem() == StageItems.Length)
        {
            currentCity++;
            ClearCityItem();
            player.SetData_NewStage();
            player.ResetData();
            view.NextNewStage();
        }
        else
        {
            if (currentDay % 4 == 0 && Random.value <= 0.5f) UnityAdsHelper.Instance.ShowAd();

            ResetDay();
            view.NextStage();
            player.ResetData();
            mgrMap.InitMap();
        }

        // Saved after either branch, so the stored day, city and items match the stage just
        // entered.
        SaveGameData();
    }

    /// <summary>
    /// Uses the same price formula as the Upgrade methods: 1000 plus 500 per level already bought,
    /// so level 4 costs 3000. ClickFullMagazine is priced differently.
    /// </summary>
    public bool CheckCoin(int _index)
    {
        var price = 1000 + player.model.statLevel[_index] * 500;

        if (coin >= price)
            return true;
        return false;
    }

    public void UpgradeHealth()
    {
        // Level 50 is the cap, and a capped stat plays the same effect as a refused purchase. The
        // last paid step, at level 49, costs 1000 + 49 * 500 = 25500.
        if (player.model.statLevel[0] >= 50)
        {
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
            return;
        }

        var price = 1000 + player.model.statLevel[0] * 500;

        if (coin >= price)
        {
            coin -= price;
            view.UpdateCoinText(coin);
            player.model.statLevel[0]++;
            // Health is set to the new total, so an upgrade also heals fully; e.g. originHealth
            // 100, addHealth 10 and level 3 give 130.
            player.model.health = player.model.originHealth + player.model.statLevel[0] * player.model.addHealth;
            player.model.totalHealth = player.model.health;
            player.UpgradeHealth(player.model.health);
            view.UpdateUpgradeCoin();
            //구매
            Singleton<SoundManager>.Instance.PlayEffect("s04_01");
        }
        else
        {
            //돈부족
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
        }
    }

    public void UpgradeMagazine()
    {
        if (player.model.statLevel[1] >= 50)
        {
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
            return;
        }

        var price = 1000 + player.model.statLevel[1] * 500;

        if (coin >= price)
        {
            coin -= price;
            view.UpdateCoinText(coin);
            player.model.statLevel[1]++;
            // Only the capacity is computed here; this method does not set countBullet itself.
            player.model.totalcountBullet = player.model.originBullet + player.model.statLevel[1] * player.model.addMagazine;
            player.UpgradeTotalBullet(player.model.totalcountBullet);
            view.UpdateUpgradeCoin();
            //구매
            Singleton<SoundManager>.Instance.PlayEffect("s04_01");
        }
        else
        {
            //돈부족
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
        }
    }

    public void UpgradeDamage()
    {
        if (player.model.statLevel[2] >= 50)
        {
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
            return;
        }

        var price = 1000 + player.model.statLevel[2] * 500;

        if (coin >= price)
        {
            coin -= price;
            view.UpdateCoinText(coin);
            player.model.statLevel[2]++;

            // When the main weapon index is 2, damage is scaled by rateShotGun and truncated by
            // the cast; e.g. 25 at a rate of 0.5 gives 12.5, stored as 12.
            if (player.model.indexMainWeapon == 2)
            {
                player.model.attackDamage =
                    player.model.originAttackDamage + player.model.statLevel[2] * player.model.addDamage;
                player.model.attackDamage = (int)(player.model.attackDamage * player.model.rateShotGun);
            }
            else
            {
                player.model.attackDamage = player.model.originAttackDamage + player.model.statLevel[2] * player.model.addDamage;
            }

            // Pistol damage follows the same level whatever the main weapon is.
            player.model.attackDamage_Pistol = player.model.originAttackDamage_Pistol + player.model.statLevel[2] * player.model.addDamage_Pistol;
            view.UpdateUpgradeCoin();
            //구매
            Singleton<SoundManager>.Instance.PlayEffect("s04_01");
        }
        else
        {
            //돈부족
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
        }
    }

    public void ClickFullMagazine()
    {
        // The price grows with the city rather than a stat level: city 1 costs 1000 and city 3
        // costs 2000.
        var price = 500 + 500 * currentCity;

        if (coin >= price)
        {
            coin -= price;
            view.UpdateCoinText(coin);
            player.UpdateBullet(player.model.totalcountBullet);
            view.UpdateUpgradeCoin();
            //구매
            Singleton<SoundManager>.Instance.PlayEffect("s04_01");
        }
        else
        {
            //돈부족
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
        }
    }

    public void UpgradeArmor()
    {
        if (player.model.statLevel[4] >= 50)
        {
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
            return;
        }

        var price = 1000 + player.model.statLevel[4] * 500;

        if (coin >= price)
        {
            coin -= price;
            view.UpdateCoinText(coin);
            player.model.statLevel[4]++;
            // Only totalArmor is raised; this method does not set the current armor.
            player.model.totalArmor = player.model.originArmor + player.model.statLevel[4] * player.model.addArmor;

            player.UpgradeTotalArmor(player.model.totalArmor);
            view.UpdateUpgradeCoin();
            //구매
            Singleton<SoundManager>.Instance.PlayEffect("s04_01");
        }
        else
        {
            //돈부족
            Singleton<SoundManager>.Instance.PlayEffect("s04_02");
        }
    }

    public void ApplyBuffEffect()
    {
        // Each value gains half its total, truncated: a totalHealth of 130 adds 65.
        player.UpdateHealth(player.model.health + (int)(player.model.totalHealth * 0.5f));
        player.UpdateHunger(player.model.hunger + (int)(player.model.totalHunger * 0.5f));
        player.UpdateArmor(player.model.armor + (int)(player.model.totalArmor * 0.5f));

        Singleton<SoundManager>.Instance.PlayEffect("s04_01");
    }

    /// <summary>
    /// Refills at no cost, unlike ClickFullMagazine, which charges by city.
    /// </summary>
    public void ApplyFullMagazine()
    {
        player.UpdateBullet(player.model.totalcountBullet);

        Singleton<SoundManager>.Instance.PlayEffect("s04_01");
    }

    public void FullMagazine()
    {
        player.UpdateBullet(player.model.totalcountBullet);
        //구매
        Singleton<SoundManager>.Instance.PlayEffect("s04_01");
    }

    public void RestartGame()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");

        if (bSimulationMode)
        {
            // Clearing the flag makes the reloaded scene's Start take the ResetData path.
            Singleton<MgrApp>.Instance.bContinueGame = false;
            SceneManager.LoadScene(GlobalDefines.SCENE_PLAY);
        }
        else
        {
            SceneManager.LoadScene(GlobalDefines.SCENE_PLAY);
        }
    }

    public void ClickExit()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        SceneManager.LoadScene(GlobalDefines.SCENE_TITLE);
    }

    public void ClickSoundOn()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        //소리가 켜져있는 상태
        Singleton<MgrApp>.Instance.gameData.sound = 1;
        // In gameData.sound, 1 means on and 0 means off, as MgrApp.SetSound reads it.
        Singleton<MgrApp>.Instance.SetSound();
        SetSoundButton();
    }

    public void ClickSoundOff()//off가 눌렸으니 소리 꺼진거니까.
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        Singleton<MgrApp>.Instance.gameData.sound = 0;
        Singleton<MgrApp>.Instance.SetSound();
        SetSoundButton();
    }

    /// <summary>
    /// Called when the menu opens and after each toggle, so the shown button always matches
    /// gameData.sound.
    /// </summary>
    private void SetSoundButton()
    {
        if (Singleton<MgrApp>.Instance.gameData.sound != 0)
        {
            //소리 켜짐, OFF버튼
            view.objSoundOn.SetActive(false);
            view.objSoundOff.SetActive(true);
        }
        else//소리꺼져있네.
        {
            //소리 꺼짐, ON버튼
            view.objSoundOn.SetActive(true);
            view.objSoundOff.SetActive(false);
        }
    }

    public void ClickMenu()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        objMenuPopup.SetActive(true);
        SetSoundButton();

        bOpenMenu = true;
        // A timeScale of 0 also halts the scaled waits in ProcessClearDay, ProcessSoundCo and the
        // setup coroutines until ClickCloseMenu restores 1.
        Time.timeScale = 0f;
    }

    public void ClickCloseMenu()
    {
        Singleton<SoundManager>.Instance.PlayEffect("s01_01");
        objMenuPopup.SetActive(false);
        Time.timeScale = 1f;
        bOpenMenu = false;
    }

    public void ClickRewardAD()
    {
        
        // The ad is requested on every click, but only the first click of a run sets RewardAD and
        // hides the button. Coins are not granted here; RewardAD adds rewardCoin.
        UnityAdsHelper.Instance.ShowRewardedAd();

        if (PlayerPrefs.GetInt("RewardAD", 0) == 0)
        {
            PlayerPrefs.SetInt("RewardAD", 1);
            view.objRewardAd.SetActive(false);
        }
       
    }

    public void ClickRemoveAD()
    {
        Singleton<MgrApp>.Instance.PurchaseProduct("item_removead");
    }

    public void RewardAD()
    {
        AddCoin(rewardCoin);
    }

    /// <summary>
    /// Endless loop: a random pause of 1 to 10 seconds, then one weather clip, then a wait for the
    /// clip's length so that clips never overlap. It ends only when this GameObject is destroyed or
    /// deactivated.
    /// </summary>
    private IEnumerator ProcessSoundCo()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 10f));

            // The int overload excludes 2, so only clips 0 and 1 ever play.
            var _index = Random.Range(0, 2);
            myAudioSource.clip = audioClipWeather[_index];
            myAudioSource.Play();

            yield return new WaitForSeconds(myAudioSource.clip.length);
        }
    }

    public void ClickRanking()
    {
        GPGSManager.Instance.ShowLeaderboardUI();
    }
}
