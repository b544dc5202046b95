using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The save through PlayerPrefs and the Google2u sheets read from src/Google2u/*.csv.</summary>
public class DataTests
{
	/// <summary>Every GameData field as name=value, arrays included, so a field lost on the way is named.</summary>
	static string Fields(GameData data)
	{
		return string.Join("; ", typeof(GameData).GetFields().Select(f =>
			f.Name + "=" + (f.GetValue(data) is int[] ? string.Join(",", (int[])f.GetValue(data)) : f.GetValue(data))));
	}

	[Fact]
	public void SaveThenLoadOnFreshMgrAppRestoresEveryField()
	{
		Play.Start(Scenes.Logo);
		GameData saved = Singleton<MgrApp>.Instance.gameData = new GameData();
		int value = 11;
		foreach (FieldInfo f in typeof(GameData).GetFields())
		{
			if (f.FieldType == typeof(int)) f.SetValue(saved, value++);
			else f.SetValue(saved, Enumerable.Range(value, 5).ToArray());
			value += 5;
		}
		Singleton<MgrApp>.Instance.SaveData();

		MgrApp fresh = new GameObject("FreshMgrApp").AddComponent<MgrApp>();
		fresh.LoadData();
		Assert.Equal(Fields(saved), Fields(fresh.gameData));
		Assert.Equal(saved.indexMainWeaponType, fresh.indexMainWeaponType);
		Assert.Equal(saved.indexSubWeaponType, fresh.indexSubWeaponType);
	}

	[Fact]
	public void FirstLoadWritesDefaultSaveAndContinueFollowsState()
	{
		Play.Start(Scenes.Logo);
		MgrApp app = Singleton<MgrApp>.Instance;
		app.LoadData();
		Assert.Contains("\"gameData.bomb\":\"3\"", PlayerPrefs.GetString("GameData"));
		Assert.Equal(0, PlayerPrefs.GetInt("ExistData", -1));
		app.gameData.state = 1;
		app.SaveData();
		Assert.Equal(1, PlayerPrefs.GetInt("ExistData"));
		app.gameData.state = 0;
		app.SaveData();
		Assert.Equal(0, PlayerPrefs.GetInt("ExistData"));
		// A save missing keys changes only the fields it holds.
		PlayerPrefs.SetString("GameData", "{ \"gameData\": {\"gameData.coin\":\"77\"}, }");
		app.gameData.currentDay = 6;
		app.LoadData();
		Assert.Equal(77, app.gameData.coin);
		Assert.Equal(6, app.gameData.currentDay);
	}

	[Fact]
	public void SheetsGivePlayerAndEnemiesTheirStats()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Singleton<MgrApp>.Instance.indexMainWeaponType = 2; // read by the new run's setup, 0.5 s in
		Singleton<MgrApp>.Instance.indexSubWeaponType = 3;
		Play.Do("wait 1");
		Model_Player m = Play.Get<Model_Player>();
		// system.csv: HP 100, ARMOR 100, HUNGRY 200, upgrades 0.1 of the base per level,
		// HUNGRY_DECREASE 5 every 3 s.
		Assert.Equal(new[] { 100, 100, 200, 10, 10 }, new[] { m.originHealth, m.originArmor, m.originHunger, m.addHealth, m.addArmor });
		Assert.Equal(new[] { 100, 100, 200, 100, 100 }, new[] { m.totalHealth, m.totalArmor, m.totalHunger, m.health, m.armor });
		Assert.Equal(5, (int)Commands.Inspect("Model_Player.removeHunger"));
		Assert.Equal(3f, (float)Commands.Inspect("Model_Player.timeCheckHunger"));
		// weapon.csv WEAPON_00 pistol: damage 10, range 0.5, fire delay 0.5, move 5, bullet speed 15.
		Assert.Equal(new[] { 10, 10, 1 }, new[] { m.originAttackDamage_Pistol, m.attackDamage_Pistol, m.addDamage_Pistol });
		Assert.Equal(new[] { 0.5f, 0.5f, 5f, 15f }, new[] { m.reloadTime_Pistol, m.timeBulletRange_Pistol, m.speedMove_Pistol, m.speedBullet_Pistol });
		// WEAPON_02 shotgun: damage 40 (40 * 0.125 = 5 per pellet, +4 per level), range 0.3,
		// critical 2, fire delay 0.6, move 4, magazine 40, bullet speed 15.
		Assert.Equal(new[] { 2, 3, 40, 5, 4, 40, 40 }, new[] { m.indexMainWeapon, m.indexSubWeapon, m.originAttackDamage, m.attackDamage, m.addDamage, m.totalcountBullet, m.countBullet });
		Assert.Equal(new[] { 0.3f, 2f, 0.6f, 4f, 15f }, new[] { m.timeBulletRange, m.rateCriticalDamage, (float)Commands.Inspect("Model_Player.reloadTime"), m.speedMove, m.speedBullet });

		// monster.csv, per level 0.2 of hp and damage, 0.05 of speed:
		// MONSTER_11 Walker hp 60 (+12), damage 3 (+0), speed 0.75; MONSTER_41 Gorilla hp 200 (+40), damage 8 (+1), speed 0.7.
		Model_Enermy walker = Engine.FindObjects<Model_Enermy>(true).First(e => e.monsterID == 11);
		Model_Enermy gorilla = Engine.FindObjects<Model_Enermy>(true).First(e => e.monsterID == 41);
		Assert.Equal(new[] { 60, 12, 3, 0 }, new[] { walker.originHealth, walker.addHealth, walker.originAttack, walker.addAttack });
		Assert.Equal(new[] { 200, 40, 8, 1 }, new[] { gorilla.originHealth, gorilla.addHealth, gorilla.originAttack, gorilla.addAttack });
		Assert.Equal(0.75f, walker.originSpeed, 4);
		Assert.Equal(0.0375f, walker.addSpeed, 4);
		Assert.Equal(0.7f, gorilla.originSpeed, 4);
		Assert.Equal(0.035f, gorilla.addSpeed, 4);
	}

	[Fact]
	public void UnknownRowNameLogsErrorAndGivesNull()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Controller_Game game = Play.Get<Controller_Game>();
		Assert.Null(game.dbSystem.GetRow("HP_MAX"));
		Assert.Null(game.dbWeapon.GetRow("WEAPON_04"));
		Assert.Null(game.dbWeapon.GetRow("9")); // a number parses as a rowIds value past the rows
		Assert.Null(game.dbMonster.GetRow("MONSTER_15"));
		Assert.Null(game.dbStage.GetRow("STAGE_11"));
		foreach (string row in new[] { "HP_MAX", "WEAPON_04", "9", "MONSTER_15", "STAGE_11" })
			Assert.Contains("error: " + row + " is not a member of the rowIds enumeration.", Play.Log);
	}
}
