using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A new run in the game scene and a day cleared as a player does, for the progress tests.</summary>
static class ProgressPlay
{
	public static Controller_Game Game { get { return Controller_Game.Instance; } }
	public static Model_Player Player { get { return Play.Get<Model_Player>(); } }
	public static View_Game View { get { return Play.Get<View_Game>(); } }

	/// <summary>
	/// Starts 03_GamePlay with the picks and plays its first second. The picks go on this run's
	/// MgrApp (Engine.Reset destroys the one of an earlier test), and GPGSManager, a static that
	/// outlives Engine.Reset, is made fresh as at app start and signed in.
	/// </summary>
	public static void Start(int sub = 0, int main = 1)
	{
		Play.NewRun(main, sub);
		typeof(GPGSManager).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, Activator.CreateInstance(typeof(GPGSManager), true));
		Play.Do("call GPGSManager.Authenticate", "wait 0.4");
	}

	/// <summary>Shoots left and right until the day's last kill opens the upgrade menu.</summary>
	public static void ClearDay()
	{
		int days = Play.Log.Count(l => l.StartsWith("analytics: Day"));
		for (int i = 0; i < 40 && Play.Log.Count(l => l.StartsWith("analytics: Day")) == days; i++)
			Play.Do("move left 0.05", "fire 1.5", "move right 0.05", "fire 1.5");
		Play.Do("wait 1");
	}
}

public class ProgressTests
{
	static Controller_Game Game { get { return ProgressPlay.Game; } }
	static Model_Player Player { get { return ProgressPlay.Player; } }

	[Theory]
	[InlineData(0, "ClickBomb", 30)]
	[InlineData(1, "ClickAggro", 40)]
	[InlineData(2, "ClickTurret", 120)]
	[InlineData(3, "ClickMagazine", 120)]
	[InlineData(4, "ClickBuff", 120)]
	public void SubWeaponButtonHidesForItsCooldown(int sub, string method, float cooldown)
	{
		ProgressPlay.Start(sub);
		GameObject[] buttons = Play.Get<Controller_Player>().objButtons_SubWeapon;
		Assert.Equal(new[] { sub }, Enumerable.Range(0, 5).Where(i => buttons[i].activeSelf));
		int mark = Play.Log.Count;
		Play.Do("call Controller_Player." + method);
		Assert.Contains("sound: s03_14", Play.Since(mark));
		Play.Do("wait " + (cooldown - 0.2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.False(buttons[sub].activeSelf);
		Play.Do("wait 0.4");
		Assert.True(buttons[sub].activeSelf);
	}

	[Fact]
	public void SubWeaponsBlastDrawAndFire()
	{
		ProgressPlay.Start(0);
		// Barrel 3 stands at (4,-1.2), within the blast of the bomb thrown right from (0,-2); the
		// Gorilla at x 7 is out of the bomb's blast and within the barrel's.
		Play.Do("call Manager_Enermy.barrels.2.ResetData");
		Model_Enermy blasted = Play.Spawn(7, -1.5f, 9);
		Play.Do("call Controller_Player.ClickBomb", "wait 1.5");
		Assert.True(Play.Logged("sound: bomb_explosion") && Play.Logged("sound: barrel_explosion"));
		Assert.Equal(EnermyState.Dead, blasted.state);
		Assert.Equal(1, Game.killedMonster);

		// Only the picked item's button is on screen, so the other two are thrown by the controller.
		Model_Enermy drawn = Play.Spawn(-3, -2, 9);
		Play.Get<Controller_Player>().ClickAggro();
		Play.Do("wait 8");
		// Drawn by the decoy thrown right, it walks past the player it would stop at (x -0.6).
		Assert.True(drawn.transform.position.x > 1f);
		float x = drawn.transform.position.x;
		Play.Get<Controller_Player>().ClickTurret();
		Play.Do("wait 1.3");
		Assert.NotEmpty(Engine.FindObjects<BulletObject_Turret>());
		// monster.csv: hp 200 plus 20 % a city, 240 in city 1.
		Assert.True(drawn.health < 240, "hit by turret bullets");
		// the decoy's blast has sent it back to the player
		Assert.True(drawn.transform.position.x < x - 0.5f);

		Play.Do("call Controller_Player.UpdateBomb 1", "call Controller_Player.AddBomb");
		Assert.Equal(2, Player.countBomb);
		Play.Do("call Controller_Player.AddBomb", "call Controller_Player.AddBomb");
		Assert.Equal(3, Player.countBomb);
	}

	[Fact]
	public void HungerDrainsOnTheSheetTimerAndBelowZeroCostsHealthAndSpeed()
	{
		// system.csv: HUNGRY 200, HUNGRY_DECREASE 5 every 3 s; the first step falls at 0.5 s.
		ProgressPlay.Start();
		Assert.Equal(195, Player.hunger);
		Play.Do("wait 6");
		Assert.Equal(185, Player.hunger);
		Play.Do("call Controller_Player.UpdateHunger 3", "wait 3");
		ETCJoystick stick = Play.Get<ETCJoystick>();
		Assert.Equal(0, Player.hunger);
		Assert.Equal(99, Player.health);
		Assert.Equal(4 * 0.8f, stick.axisX.speed);
		Assert.Equal(4 * 0.4f, stick.axisY.speed);
	}

	[Fact]
	public void DayClearOpensUpgradeMenuAndRecordsTheDay()
	{
		ProgressPlay.Start();
		Game.currentDay = 5; // as after four cleared days: day 5 unlocks an achievement
		int mark = Play.Log.Count;
		ProgressPlay.ClearDay();
		View_Game view = ProgressPlay.View;
		Assert.Equal(Game.totalCountMonster, Game.killedMonster);
		Assert.Equal(1f, view.cavasGroupMenu.alpha);
		Assert.True(view.cavasGroupMenu.blocksRaycasts);
		Assert.Equal("1,000", view.textUpgradeCost01.text);
		Assert.Equal("Damage 20", view.textUpgradeDes03.text);
		Assert.Equal("1,000", view.textFullMagazine.text);
		Assert.True(view.objRewardAd.activeSelf);
		Assert.Equal("$ 10,000", view.textRewardAdMoney.text);
		Assert.Contains("gpgs: achievement ACHIEVEMENT_ID_DAY_5 100%", Play.Since(mark));
		Assert.Contains("gpgs: score 5 on YOUR_LEADERBOARD_ID", Play.Since(mark));
		Assert.Contains("analytics: Day 5", Play.Since(mark));
	}

	[Fact]
	public void UpgradesAndShopSpendCoinsForNewValues()
	{
		ProgressPlay.Start();
		ProgressPlay.ClearDay();
		int coin = Game.coin;
		Assert.True(Player.countBullet < 100);
		Play.Do("call Controller_Game.AddCoin 5000", "tap FullMagazine");
		Assert.Equal(100, Player.countBullet);
		Play.Do("tap UpgradeHealth", "tap UpgradeMagazine", "tap UpgradeDamage", "tap UpgradeArmor");
		Assert.Equal(coin, Game.coin);
		Assert.Equal(5, Play.Log.Count(l => l == "sound: s04_01"));
		Assert.Equal(new[] { 1, 1, 1, 0, 1 }, Player.statLevel);
		Assert.Equal(110, Player.health);
		Assert.Equal(110, Player.totalcountBullet);
		Assert.Equal(110, Player.countBullet);
		Assert.Equal(22, Player.attackDamage);
		Assert.Equal(11, Player.attackDamage_Pistol);
		Assert.Equal(110, Player.totalArmor);
		View_Game view = ProgressPlay.View;
		Assert.Equal(new[] { "Health 110", "Lv.1", "1,500", "Magazine 110", "Damage 22", "Armor 110" },
			new[] { view.textUpgradeDes01.text, view.textUpgradeLv01.text, view.textUpgradeCost01.text, view.textUpgradeDes02.text, view.textUpgradeDes03.text, view.textUpgradeDes05.text });
		Assert.Equal(coin.ToString("n0"), view.textUpgradeCoin.text);

		Play.Do("tap UpgradeHealth");
		Assert.Equal("sound: s04_02", Play.Log.Last());
		Assert.Equal(coin, Game.coin);
		Assert.False(Game.CheckCoin(0));
		Play.Do("call Controller_Player.Fire", "call Controller_Game.FullMagazine");
		Assert.Equal(110, Player.countBullet);
		// The new maximum health must be kept, as the magazine and armor totals are.
		Assert.Equal(110, Player.totalHealth);

		// The magazine step is a tenth of the picked gun's magazine: the sniper's 30 gain 3.
		ProgressPlay.Start(0, 3);
		Game.AddCoin(1000);
		Game.UpgradeMagazine();
		Assert.Equal(33, Player.totalcountBullet);
	}

	[Fact]
	public void NextDaySavesAndAllCityItemsMoveToTheNextCity()
	{
		ProgressPlay.Start();
		ProgressPlay.ClearDay();
		Play.Do("tap NextDay", "wait 3");
		View_Game view = ProgressPlay.View;
		Assert.Equal("DAY 2", view.textDay.text);
		Assert.False(view.cavasGroupMenu.blocksRaycasts);
		Assert.Equal(0, Game.killedMonster);
		Assert.Equal(1, PlayerPrefs.GetInt("ExistData"));
		Assert.Contains("\"gameData.currentDay\":\"2\"", PlayerPrefs.GetString("GameData"));

		for (int i = 0; i < 5; i++) Play.Do("call Controller_Game.GetStageItem " + i);
		ProgressPlay.ClearDay();
		Assert.True(Player.countBullet < 100);
		int mark = Play.Log.Count;
		Play.Do("tap NextDay", "wait 4");
		Assert.True(Play.Get<View_CarMove>().objCar.activeSelf);
		Assert.Contains("sound: s03_17", Play.Since(mark));
		Play.Do("wait 5");
		Assert.Equal(new[] { "DAY 3", "STAGE 2" }, new[] { view.textDay.text, view.textStage.text });
		Assert.Equal(100, Player.countBullet);
		Assert.DoesNotContain(true, Game.StageItems);
		Assert.True(Game.mgrMap.objMaps[2].activeSelf && !Game.mgrMap.objMaps[1].activeSelf);
		Assert.Contains("\"gameData.currentCity\":\"2\"", PlayerPrefs.GetString("GameData"));
	}

	[Fact]
	public void DeathShowsTheRecordClearsTheSaveAndRestartsOrExits()
	{
		ProgressPlay.Start();
		Play.Do("call Controller_Game.SaveGameData");
		Assert.Equal(1, PlayerPrefs.GetInt("ExistData"));
		// a gorilla attacking when the player dies swings and roars once more, not every frame
		Play.Spawn(Player.transform.position.x, Player.transform.position.y, 9);
		Play.Do("wait 1");
		int mark = Play.Log.Count;
		Play.Do("call Model_Player.Damage 500", "wait 2.1");
		Assert.Single(Play.Since(mark), l => l.StartsWith("sound: audioClipAttack"));
		Assert.True(Play.Get<Controller_Player>().objDead.activeSelf);
		Assert.Equal("STAGE 1 DAY 1", ProgressPlay.View.textDeadRecord.text);
		Assert.Contains("gpgs: score 1 on YOUR_LEADERBOARD_ID", Play.Since(mark));
		Assert.Equal(0, PlayerPrefs.GetInt("ExistData"));
		Assert.Equal(0, Singleton<MgrApp>.Instance.gameData.state);
		// starving on while dead is no second death
		Player.hunger = 0;
		Play.Do("wait 3.1");
		Assert.Single(Play.Since(mark), l => l == "sound: deadSound");

		Controller_Game dead = Game;
		Play.Do("tap Restart", "wait 1");
		Assert.NotSame(dead, Game);
		Assert.Contains("scene: 03_GamePlay", Play.Since(mark));
		Assert.Equal(100, Player.health);
		Play.Do("call Model_Player.Damage 500", "wait 2.1", "tap ExitToTitle");
		Assert.Equal("scene: 01_Title", Play.Log.Last(l => l.StartsWith("scene: ")));
	}

	[Fact]
	public void PauseMenuStopsTimeAndSwitchesSound()
	{
		ProgressPlay.Start();
		View_Game view = ProgressPlay.View;
		Play.Do("key Escape");
		Assert.True(Game.objMenuPopup.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(view.objSoundOff.activeSelf && !view.objSoundOn.activeSelf);
		int hunger = Player.hunger;
		Play.Do("wait 6");
		Assert.Equal(hunger, Player.hunger);

		Play.Do("call Controller_Game.ClickSoundOff");
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(view.objSoundOn.activeSelf && !view.objSoundOff.activeSelf);
		Play.Do("call Controller_Game.ClickSoundOn");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(view.objSoundOff.activeSelf && !view.objSoundOn.activeSelf);

		Play.Do("call Controller_Game.ClickCloseMenu");
		Assert.False(Game.objMenuPopup.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Play.Do("call Controller_Game.ClickMenu");
		Assert.Equal(0f, Time.timeScale);
		Play.Do("key Escape");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.objMenuPopup.activeSelf);
	}

	[Fact]
	public void RewardAdAddsRewardCoinOncePerRun()
	{
		ProgressPlay.Start();
		ProgressPlay.ClearDay();
		int coin = Game.coin, mark = Play.Log.Count;
		Play.Do("tap RewardAd");
		Assert.Contains("ad: rewardedVideo", Play.Since(mark));
		Assert.Equal(coin + 10000, Game.coin);
		Assert.False(ProgressPlay.View.objRewardAd.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("RewardAD"));
		mark = Play.Log.Count;
		Play.Do("call Controller_Game.ClickRewardAD");
		Assert.Contains("Controller_Game.ClickRewardAD: its button is not on screen", Play.Since(mark));
		Assert.Equal(coin + 10000, Game.coin);
	}
}
