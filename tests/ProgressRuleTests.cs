/*
 * Calls Controller_Game's progression rules directly after ProgressPlay.Start sets up a game. The
 * rules covered are upgrade prices and the level cap, the full-magazine price per city, clearing a
 * day, drawing a city item, saving and loading, the reward-ad offer, and the ad roll on a new day.
 * Sounds, analytics, ads and loads are written as lines to Play.Log, so the tests check effects by
 * searching those lines. Play.Since(mark) narrows the search to lines added after a mark.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressRuleTests
{
	/// <summary>
	/// The property reads ProgressPlay.Game again on every use.
	/// </summary>
	static Controller_Game Game { get { return ProgressPlay.Game; } }

	[Fact]
	public void UpgradeCostsThousandPlus500PerLevelUpToLevel50()
	{
		ProgressPlay.Start();
		Game.AddCoin(999);
		// Level 0 costs 1,000, so 999 coins are not enough. The refused upgrade plays s04_02 and
		// leaves both the coins and the level unchanged.
		Assert.False(Game.CheckCoin(4));
		Game.UpgradeArmor();
		Assert.Equal("sound: s04_02", Play.Log.Last());
		Assert.Equal(new[] { 999, 0 }, new[] { Game.coin, Game.player.model.statLevel[4] });
		Game.AddCoin(1);
		Assert.True(Game.CheckCoin(4));

		// Levels 0..49 cost 50 x 1,000 + 500 x (0 + 1 + ... + 49) = 662,500 in all.
		Game.AddCoin(662500 - 1000);
		for (int i = 0; i < 50; i++) Game.UpgradeArmor();
		// Armor at level 50 is 100 + 50 × 10 = 600.
		Assert.Equal(new[] { 0, 50, 600 }, new[] { Game.coin, Game.player.model.statLevel[4], Game.player.model.totalArmor });
		// The shown price for the next level is 1,000 + 500 × 50 = 26,000.
		Assert.Equal("26,000", ProgressPlay.View.textUpgradeCost05.text);
		Game.AddCoin(100000);
		Game.UpgradeArmor();
		Assert.Equal("sound: s04_02", Play.Log.Last());
		// Level 50 is the cap: even with 100,000 coins the upgrade is refused.
		Assert.Equal(new[] { 100000, 50 }, new[] { Game.coin, Game.player.model.statLevel[4] });
	}

	[Fact]
	public void FullMagazineCosts500Plus500PerCity()
	{
		ProgressPlay.Start();
		Controller_Player player = Game.player;
		// coins short by one buy nothing; the full price refills the magazine
		void BuysOnlyAtFullPrice(int price)
		{
			// The magazine is lowered to 10 bullets, so a bought refill shows as 100.
			player.UpdateBullet(10);
			Game.AddCoin(price - 1);
			Game.ClickFullMagazine();
			Assert.Equal(new[] { price - 1, 10 }, new[] { Game.coin, player.model.countBullet });
			Game.AddCoin(1);
			Game.ClickFullMagazine();
			Assert.Equal(new[] { 0, 100 }, new[] { Game.coin, player.model.countBullet });
		}
		// In city 1 the price is 500 + 500 × 1 = 1,000.
		BuysOnlyAtFullPrice(1000);

		// All five city items must be held before NextStage moves on to the next city.
		for (int i = 0; i < 5; i++) Game.GetStageItem(i);
		Game.NextStage();
		Assert.Equal(2, Game.currentCity);
		BuysOnlyAtFullPrice(1500);
		Assert.Equal("1,500", ProgressPlay.View.textFullMagazine.text);
	}

	[Fact]
	public void DayClearsOnceKillsReachTheWaveButNeverInSimulation()
	{
		ProgressPlay.Start();
		int total = Game.totalCountMonster;
		for (int i = 1; i < total; i++) Game.AddKilledMonster();
		// One kill short of the wave does not clear the day.
		Assert.False(Game.CheckClearDay());
		Game.AddKilledMonster();
		Assert.True(Game.CheckClearDay());
		Game.AddKilledMonster();
		// Kills past the wave total still count as cleared.
		Assert.True(Game.CheckClearDay());
		Play.Do("wait 3.1");
		// About 3 s after the clear, the "Day 1" analytics event is logged.
		Assert.True(Play.Logged("analytics: Day 1"));

		ProgressPlay.Start();
		Game.bSimulationMode = true;
		for (int i = 0; i <= total; i++) Game.AddKilledMonster();
		Play.Do("wait 4");
		// In simulation mode the counter runs past the total, but no day-clear event is logged and
		// the menu stays hidden.
		Assert.Equal("ZOMBIE : " + (total + 1) + "/" + total, Game.view.textEnermy.text);
		Assert.False(Play.Logged("analytics: Day"));
		Assert.Equal(0f, Game.view.cavasGroupMenu.alpha);
	}

	[Fact]
	public void CityItemDrawWalksForwardFromTheRollAndWraps()
	{
		ProgressPlay.Start();
		// Seed 4 rolls Random.Range(0, 5) = 4 first.
		System.Func<int[], int> draw = held =>
		{
			Game.ClearCityItem();
			foreach (int i in held) Game.GetStageItem(i);
			Random.InitState(4);
			return Game.GenerateStageItemIndex();
		};
		Assert.Equal(4, draw(new int[0]));
		Assert.Equal(0, draw(new[] { 4 }));
		Assert.Equal(1, draw(new[] { 4, 0 }));
		Assert.Equal(2, draw(new[] { 4, 0, 1, 3 }));
		// With all five held, the draw gives 0, and bDropCityItem reads true.
		Assert.Equal(0, draw(new[] { 0, 1, 2, 3, 4 }));
		Assert.True(Game.bDropCityItem);
	}

	[Fact]
	public void SaveAndLoadRoundTripRestoresTheRun()
	{
		ProgressPlay.Start(sub: 2, main: 3);
		Game.currentDay = 7;
		Game.AddCoin(5321);
		Game.UpgradeDamage();
		Game.GetStageItem(1);
		Game.GetStageItem(3);
		Game.player.model.Damage(20);
		Game.player.UpdateBomb(1);
		// The day-2 upgrade costs 1,000, so 5,321 coins are saved as 4,321.
		Game.SaveGameData();

		// A fresh GameData and other picks, so only the saved text can bring the run back.
		MgrApp app = Singleton<MgrApp>.Instance;
		app.gameData = new GameData();
		app.indexMainWeaponType = 1;
		app.indexSubWeaponType = 0;
		app.bContinueGame = true;
		Game.RestartGame();
		Play.Do("wait 1");
		Assert.Contains("LoadGameData", Play.Log);
		Model_Player model = Game.player.model;
		// The city was never changed, so it loads as city 1.
		Assert.Equal(new[] { 7, 1, 4321 }, new[] { Game.currentDay, Game.currentCity, Game.coin });
		Assert.Equal(new[] { false, true, false, true, false }, Game.StageItems);
		// Index 2 of statLevel holds the damage upgrade.
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, model.statLevel);
		Assert.Equal(new[] { 3, 2 }, new[] { model.indexMainWeapon, model.indexSubWeapon });
		// weapon.csv: sniper damage 60, plus 10 % a level.
		Assert.Equal(66, model.attackDamage);
		// Damage 20 takes (int)(20 × 0.7) = 14 from the armor, 100 → 86. The other 6 come off the
		// health, 100 → 94.
		Assert.Equal(new[] { 94, 86, 1 }, new[] { model.health, model.armor, model.countBomb });

		// With the save flag cleared, a continue request starts a new run.
		PlayerPrefs.SetInt("ExistData", 0);
		app.bContinueGame = true;
		Game.RestartGame();
		Play.Do("wait 1");
		Assert.Equal(new[] { 1, 0 }, new[] { Game.currentDay, Game.coin });
		// A new run starts on day 1 with no coins and no city items.
		Assert.DoesNotContain(true, Game.StageItems);
	}

	[Fact]
	public void RewardOfferFollowsTheFlagTheDayAndTheCity()
	{
		ProgressPlay.Start();
		View_Game view = Game.view;
		System.Func<int, int, bool> offer = (flag, day) =>
		{
			PlayerPrefs.SetInt("RewardAD", flag);
			Game.currentDay = day;
			view.objRewardAd.SetActive(flag == 1 && day % 5 != 0);
			view.ClearStage();
			return view.objRewardAd.activeSelf;
		};
		Assert.True(offer(0, 3));
		Assert.Equal(0, PlayerPrefs.GetInt("RewardAD"));
		Assert.False(offer(1, 4));
		Assert.Equal(1, PlayerPrefs.GetInt("RewardAD"));
		// On day 10, a multiple of 5, the offer shows with flag 1, and the flag goes back to 0.
		Assert.True(offer(1, 10));
		Assert.Equal(0, PlayerPrefs.GetInt("RewardAD"));

		// 10,000 plus 5,000 a city after the first, at most 50,000.
		Game.currentCity = 3;
		view.ClearStage();
		// City 3 gets 10,000 + 5,000 × 2 = 20,000.
		Assert.Equal("$ 20,000", view.textRewardAdMoney.text);
		Game.currentCity = 12;
		view.ClearStage();
		// City 12 would get 10,000 + 5,000 × 11 = 65,000, which is capped at 50,000.
		Assert.Equal("$ 50,000", view.textRewardAdMoney.text);
	}

	[Fact]
	public void NextDayRollsAnAdOnlyOnDaysDivisibleBy4()
	{
		ProgressPlay.Start();
		// The roll is NextStage's first Random.value: 0.249 after seed 1, 0.771 after seed 2.
		System.Func<int, int, bool> adAfter = (day, seed) =>
		{
			Game.currentDay = day;
			int mark = Play.Log.Count;
			Random.InitState(seed);
			Game.NextStage();
			return Play.Since(mark).Contains("ad: video");
		};
		Assert.True(adAfter(3, 1));
		Assert.False(adAfter(3, 2));
		// Day 4 moves to 5, not divisible by 4, so there is no ad even with seed 1's low roll.
		Assert.False(adAfter(4, 1));
		PlayerPrefs.SetInt("RemoveADs", 1);
		// With RemoveADs set, no ad plays even on a qualifying day and a winning roll.
		Assert.False(adAfter(7, 1));
		Assert.Equal(8, Game.currentDay);
	}
}
