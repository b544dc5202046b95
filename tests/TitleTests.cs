/*
 * Drives the title scene with Play's timed commands and checks the screen, the app state and the
 * log. The flow runs from the logo into the title cut-scene, then the exit panel, the weapon and
 * item picker, starting a game, continuing from a save, the Remove-Ads purchase, and Play Games
 * calls. The helpers build on each other: AfterIntro waits out the cut-scene, and PickerOpen opens
 * the picker on top of it. SaveGame writes a save the way a finished session would leave it.
 * Results are mostly read from Play.Log lines and from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The logo, title cut-scene, exit panel, weapon picker, start, continue, billing, Play Games.</summary>
public class TitleTests
{
	static TitleController Title() { return Play.Get<TitleController>(); }

	/// <summary>The title after its cut-scene (about 5.3 s), with New or Continue on screen.</summary>
	static TitleController AfterIntro()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		// 5.5 s gives some margin past the end of the cut-scene.
		Play.Do("wait 5.5");
		return Title();
	}

	/// <summary>New tapped: the screen dims for 0.5 s, then the picker slides in over 0.3 s.</summary>
	static ItemPopup PickerOpen()
	{
		AfterIntro();
		// 1 s covers the 0.5 s dim plus the 0.3 s slide.
		Play.Do("call TitleController.Button_PressToPlay", "wait 1");
		return Play.Get<ItemPopup>();
	}

	/// <summary>
	/// An entry counts as picked when its ObjectActive flag is on.
	/// </summary>
	static bool[] Picked(GameObject[] entries) { return entries.Select(e => e.GetComponent<ObjectActive>()._isActive).ToArray(); }

	/// <summary>
	/// A game in progress saved as Controller_Game.SaveGameData writes it (state 1), then a fresh
	/// launch's MgrApp: nothing in memory, so the title and the game must read the save back.
	/// </summary>
	static void SaveGame()
	{
		MgrApp app = Singleton<MgrApp>.Instance;
		GameData d = app.gameData = new GameData();
		d.state = 1; d.currentDay = 4; d.currentCity = 2; d.indexMainWeaponType = 3; d.indexSubWeaponType = 2;
		d.coin = 1234; d.health = 115; d.armor = 105; d.hunger = 90; d.bomb = 1; d.bullet = 32;
		d.cityItems = new[] { 1, 0, 1, 0, 0 };
		d.statLevel = new[] { 2, 1, 3, 0, 1 };
		app.SaveData();
		app.gameData = new GameData();
		// Weapon indexes 1 and 0 differ from the saved 3 and 2. The continue test can therefore
		// only see 3 and 2 if they come from the save.
		app.indexMainWeaponType = 1;
		app.indexSubWeaponType = 0;
	}

	[Fact]
	public void LogoAnimationEndLoadsTitle()
	{
		Play.Start(Scenes.Logo);
		Play.Do("wait 2.9");
		Assert.Equal(Scenes.Logo, Engine.SceneName);
		// The title loads between 2.9 s and 3.1 s after the logo starts.
		Play.Do("wait 0.2");
		Assert.Equal(GlobalDefines.SCENE_TITLE, Engine.SceneName);
	}

	[Fact]
	public void TitleIntroRevealsMenuWithNewOnFirstRun()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		TitleController t = Title();
		Play.Do("wait 1");
		Assert.False(t.objRemoveADButton.activeSelf);
		// One second in, the front buildings are still lowered by 300.
		Assert.Equal(-300f, t.buildingFront.transform.localPosition.y, 2);
		Play.Do("wait 4.5");
		Assert.True(Play.Logged("sound: s02_01"));
		Assert.False(t.blackFade.gameObject.activeSelf);
		Assert.Equal(1f, t.imageTitle.color.a, 3);
		// Each element rises back by what Awake lowered it: title 80, buildings 100, 150, 300.
		foreach (Transform part in new[] { t.imageTitle.transform, t.buildingBg.transform, t.buildingBack.transform, t.buildingFront.transform })
			Assert.Equal(0f, part.localPosition.y, 2);
		Assert.Equal(new Vector2(600, -320), (Vector2)t.buttonMenu.transform.localPosition);
		Assert.True(t.objNew.activeSelf);
		Assert.False(t.objContinue.activeSelf);
		Assert.True(t.objRemoveADButton.activeSelf);
		// Around 10 s after the start, the s01_03_0 sound has played.
		Play.Do("wait 4.6");
		Assert.True(Play.Logged("sound: s01_03_0"));
	}

	[Fact]
	public void TitleOffersContinueWithSavedDayAndHidesRemoveAdsWhenBought()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		SaveGame();
		PlayerPrefs.SetInt("RemoveADs", 1);
		Play.Do("wait 5.5");
		TitleController t = Title();
		Assert.False(t.objNew.activeSelf);
		Assert.True(t.objContinue.activeSelf);
		// The saved day shows as "Day4", with no space.
		Assert.Equal("Day4", t.textContinueInfo.text);
		Assert.False(t.objRemoveADButton.activeSelf);
	}

	[Fact]
	public void EscapeTogglesExitPanelOncePerPress()
	{
		TitleController t = AfterIntro();
		// Ten presses with no time between them toggle only once, so the panel ends up open.
		for (int i = 0; i < 10; i++) Play.Do("key Escape");
		Assert.True(t.objExit.activeSelf);
		// After a 0.5 s pause, the next press closes the panel.
		Play.Do("wait 0.5", "key Escape");
		Assert.False(t.objExit.activeSelf);
		Play.Do("wait 0.5", "key Escape");
		int mark = Play.Log.Count;
		Play.Do("call TitleController.ClickExitNo");
		Assert.False(t.objExit.activeSelf);
		// ClickExitNo closes the panel and plays s01_01.
		Assert.Contains("sound: s01_01", Play.Since(mark));
		// ClickExitNo resets the toggle, so the next press opens the panel again.
		Play.Do("wait 0.5", "key Escape", "call TitleController.ClickExitOK");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PressToPlayOpensPickerAndCloseClearsPicks()
	{
		TitleController t = AfterIntro();
		ItemPopup popup = t._ItemPopup;
		Play.Do("call TitleController.Button_PressToPlay", "wait 0.4");
		Assert.True(t.pressAnim.GetBool("Active"));
		// At 0.4 s the popup still waits off-screen at x = 1280.
		Assert.Equal(1280f, popup.transform.localPosition.x, 2);
		Play.Do("wait 0.6");
		Assert.Equal(0.8f, t.blackFade.color.a, 3);
		// At 1 s the screen is dimmed to 0.8 and the popup has reached x = 0.
		Assert.Equal(0f, popup.transform.localPosition.x, 2);
		Play.Do("tap Gun3", "tap Aggro", "call ItemPopup.PopupClose", "wait 0.6");
		Assert.Equal(1280f, popup.transform.localPosition.x, 2);
		Assert.False(t.pressAnim.GetBool("Active"));
		Assert.False(t.blackFade.gameObject.activeSelf);
		Assert.False(popup._isGunActive || popup._isItemActive);
		Assert.DoesNotContain(true, Picked(popup.guns).Concat(Picked(popup.items)));
		Assert.Same(popup.defultStart, popup.startButton.sprite);
		Assert.Equal(new Vector2(600, -320), (Vector2)t.buttonMenu.transform.localPosition);
		Play.Do("call ItemPopup.GameStart");
		// With every pick cleared, GameStart does nothing and logs no analytics.
		Assert.False(Play.Logged("analytics:"));
	}

	[Fact]
	public void PickingKeepsOneGunAndOneItemAndLightsStart()
	{
		ItemPopup popup = PickerOpen();
		MgrApp app = Singleton<MgrApp>.Instance;
		int mark = Play.Log.Count;
		Play.Do("tap Gun3", "tap Gun2");
		// A second gun tap replaces the first, leaving only Gun2, the second entry.
		Assert.Equal(new[] { false, true, false }, Picked(popup.guns));
		Assert.Same(popup.guns[1].GetComponent<ObjectActive>().activeImage, popup.guns[1].GetComponent<UnityEngine.UI.Image>().sprite);
		// Gun2 sets main weapon type 2.
		Assert.Equal(2, app.indexMainWeaponType);
		Assert.Contains("sound: s06_04", Play.Since(mark));
		// With only a gun picked, the start button keeps its default sprite.
		Assert.Same(popup.defultStart, popup.startButton.sprite);
		mark = Play.Log.Count;
		Play.Do("tap Buff");
		Assert.Contains("sound: s06_05", Play.Since(mark));
		// Buff sets sub type 4.
		Assert.Equal(4, app.indexSubWeaponType);
		mark = Play.Log.Count;
		Play.Do("tap Bomb");
		Assert.Contains("sound: s06_03", Play.Since(mark));
		// Bomb replaces Buff, and only the first item stays picked.
		Assert.Equal(new[] { true, false, false, false, false }, Picked(popup.items));
		Assert.Equal(0, app.indexSubWeaponType);
		// With one gun and one item picked, the start button switches to its active sprite.
		Assert.Same(popup.activeStart, popup.startButton.sprite);
	}

	[Fact]
	public void GameStartNeedsBothPicksRunsOnceAndLoadsIntro()
	{
		ItemPopup popup = PickerOpen();
		Play.Do("tap Gun2", "call ItemPopup.GameStart");
		// With no item picked, GameStart logs nothing.
		Assert.False(Play.Logged("analytics:"));
		Play.Do("tap Buff", "call ItemPopup.GameStart", "call ItemPopup.GameStart");
		// The second GameStart in a row is ignored, so each analytics line appears once.
		Assert.Equal(new[] { "analytics: GameStart", "analytics: MainWeaponType 2", "analytics: SubWeaponType 4" }, Play.Log.Where(l => l.StartsWith("analytics:")));
		Play.Do("wait 1.2");
		Assert.Equal(GlobalDefines.SCENE_TITLE, Engine.SceneName);
		// At 1.2 s the title is still loaded and the front fade is more than 0.7 dark.
		Assert.True(popup.blackFadeFront.color.a > 0.7f);
		Play.Do("wait 0.5");
		Assert.Equal(GlobalDefines.SCENE_INTRO_PLAY, Engine.SceneName);
		// The intro scene is loaded exactly once.
		Assert.Single(Play.Log, "scene: " + GlobalDefines.SCENE_INTRO_PLAY);
	}

	[Fact]
	public void ContinueLoadsGameAndRestoresTheSave()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		SaveGame();
		Play.Do("wait 5.5", "call TitleController.ClickContinue", "wait 1.5");
		Assert.Equal(GlobalDefines.SCENE_PLAY, Engine.SceneName);
		Controller_Game game = Play.Get<Controller_Game>();
		Model_Player m = game.player.model;
		Assert.Equal(new[] { 4, 2, 1234 }, new[] { game.currentDay, game.currentCity, game.coin });
		Assert.Equal("DAY 4", game.view.textDay.text);
		Assert.Equal(new[] { 3, 2 }, new[] { m.indexMainWeapon, m.indexSubWeapon });
		// Health and armor above the base totals stand once the upgraded totals are applied.
		Assert.Equal(new[] { 115, 105, 90, 1 }, new[] { m.health, m.armor, m.hunger, m.countBomb });
		Assert.Equal(new[] { true, false, true, false, false }, game.StageItems);
		Assert.Equal(new[] { 2, 1, 3, 0, 1 }, m.statLevel);
		// Levels on the sheets' bases, 0.1 of the base per level: HP 100 + 2 * 10,
		// armor 100 + 1 * 10, sniper (WEAPON_03) damage 60 + 3 * 6.
		Assert.Equal(new[] { 120, 110, 78 }, new[] { m.totalHealth, m.totalArmor, m.attackDamage });
		// The saved bullets stand over the sniper's magazine of 30 + 1 * 3.
		Assert.Equal(new[] { 32, 33 }, new[] { m.countBullet, m.totalcountBullet });
	}

	[Fact]
	public void RemoveAdPurchaseIsAnsweredUnpaidOnTitleAndInGame()
	{
		TitleController t = AfterIntro();
		Play.Do("call TitleController.ClickRemoveAD");
		// The purchase is answered as unpaid with response 1. RemoveADs stays 0 and the button
		// stays shown.
		Assert.True(Play.Logged("purchaseFailedEvent: payment for item_removead was not made, response: 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveADs"));
		Assert.True(t.objRemoveADButton.activeSelf);
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Do("wait 1");
		Play.Get<Controller_Game>().ClickRemoveAD(); // the upgrade menu's button
		// The in-game button gets the same unpaid answer.
		Assert.True(Play.Logged("purchaseFailedEvent: payment for item_removead"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveADs"));
	}

	[Fact]
	public void InventoryQueryAtStartRestoresBoughtRemoveAds()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		Prime31.GoogleIAB.MarkBoughtForTest("item_removead");
		Play.Do("wait 0.9");
		// At 0.9 s the inventory answer has not yet been applied.
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveADs"));
		Play.Do("wait 4.6");
		// By 5.5 s the bought item has set RemoveADs and hidden the button.
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveADs"));
		Assert.False(Title().objRemoveADButton.activeSelf);
	}

	/// <summary>GPGSManager is one static object for the whole test run: scores are taken relative to its best so far.</summary>
	static int BestPosted() { return (int)Commands.Inspect("GPGSManager.mHighestPostedScore"); }

	[Fact]
	public void TitleSignsInAndPlayGamesCallsRun()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		Play.Do("wait 0.1");
		Assert.True(GPGSManager.Instance.Authenticated);
		Assert.True(Play.Logged("gpgs: signed in as the local player"));
		// Posting 1,000 above the best so far makes sure the score counts as higher.
		int score = BestPosted() + 1000;
		Play.Do("call GPGSManager.PostToLeaderboard " + score, "call GPGSManager.ShowLeaderboardUI",
			"call GPGSManager.UnlockAchievement title_tests_unlock",
			"call GPGSManager.IncrementAchievement title_tests_steps 2", "call GPGSManager.IncrementAchievement title_tests_steps 3");
		Assert.Contains("gpgs: score " + score + " on YOUR_LEADERBOARD_ID", Play.Log);
		Assert.Contains("gpgs: leaderboard YOUR_LEADERBOARD_ID: best " + score, Play.Log);
		Assert.Contains("gpgs: achievement title_tests_unlock 100%", Play.Log);
		Play.Do("call GPGSManager.FlushAchievements", "call GPGSManager.ShowAchievementsUI",
			"call GPGSManager.AutoSave", "call GPGSManager.LoadFromCloud", "call GPGSManager.CaptureScreenshot", "call GPGSManager.SignOut");
		Assert.Contains("gpgs: achievement title_tests_steps +5 steps", Play.Log);
		Assert.True(Play.Logged("[title_tests_steps, 5]"));
		Assert.Contains("Saving progress to the cloud...", Play.Log);
		Assert.Contains("Loading game progress from the cloud.", Play.Log);
		Assert.True(Play.Logged("Captured screen: "));
		Assert.Contains("gpgs: signed out", Play.Log);
		Assert.False(GPGSManager.Instance.Authenticated);
		Assert.False(Play.Logged("error:"));
	}

	[Fact]
	public void LeaderboardTakesOnlyHigherScoresWhileSignedIn()
	{
		Play.Start(GlobalDefines.SCENE_TITLE);
		Play.Do("wait 0.1");
		int best = BestPosted() + 2000;
		// The lower score is refused with a warning, and PlayerPrefs keeps the higher one.
		Play.Do("call GPGSManager.PostToLeaderboard " + best, "call GPGSManager.PostToLeaderboard " + (best - 1));
		Assert.DoesNotContain("gpgs: score " + (best - 1) + " on YOUR_LEADERBOARD_ID", Play.Log);
		Assert.Contains("warning: Not reporting score, auth = True " + (best - 1) + " <= " + best, Play.Log);
		Assert.Equal(best, PlayerPrefs.GetInt("mHighestPostedScore"));
		// After sign-out a higher score is not sent, the best stays unchanged, and the leaderboard
		// does not open.
		Play.Do("call GPGSManager.SignOut", "call GPGSManager.PostToLeaderboard " + (best + 1), "call GPGSManager.ShowLeaderboardUI");
		Assert.False(Play.Logged("gpgs: score " + (best + 1)));
		Assert.Equal(best, BestPosted());
		Assert.False(Play.Logged("gpgs: leaderboard"));
	}
}
