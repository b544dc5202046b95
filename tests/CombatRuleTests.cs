using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules a run rests on: damage, pistol fallback, hits, the wave list and drops.</summary>
public class CombatRuleTests
{
	[Fact]
	public void ArmorTakesSeventyPercentOfAHitUntilItRunsOutAndARollDodges()
	{
		Model_Player p = NewRun(1);
		Play.Do("call Model_Player.Damage 25");
		Assert.Equal(new[] { 83, 92 }, new[] { p.armor, p.health });
		// 5 armor left still absorbs the whole 70 % (17) of the next hit
		Play.Do("call Controller_Player.UpdateArmor 5", "call Model_Player.Damage 25");
		Assert.Equal(new[] { 0, 84 }, new[] { p.armor, p.health });
		Play.Do("call Model_Player.Damage 25");
		Assert.Equal(new[] { 0, 59 }, new[] { p.armor, p.health });
		Assert.Equal(new[] { "0", "59" }, new[] { p.controller.view.textArmor.text, p.controller.view.textHp.text });
		Play.Do("tap JumpButton", "wait 0.1", "call Model_Player.Damage 25");
		Assert.Equal(59, p.health);
	}

	[Fact]
	public void EmptyMagazineFallsBackToThePistolAndAmmoBringsTheGunBack()
	{
		Model_Player p = NewRun(1);
		ETCJoystick stick = Play.Get<ETCJoystick>();
		Play.Do("call Controller_Player.UpdateBullet 1", "fire 0.02");
		Assert.Equal(0, p.countBullet);
		Assert.True(p.bPistolMode);
		Assert.Equal("Gun00", p.playerData.initialSkinName);
		// WEAPON_00's m_spd 5
		Assert.Equal(new[] { 5f, 2.5f }, new[] { stick.axisX.speed, stick.axisY.speed });
		Play.Do("wait 0.5", "fire 0.02");
		Assert.Equal(0, p.countBullet);
		BulletObject pistol = Assert.Single(Active(Pool("poolBullet"))).GetComponent<BulletObject>();
		Assert.True(pistol.objBulletType[0].activeSelf);
		// what a bullet pick-up does (Model_Item.GetItem)
		Play.Do("wait 1", "call Controller_Player.UpdateBullet 10", "call Model_Player.CheckGun");
		Assert.False(p.bPistolMode);
		Assert.Equal("Gun01", p.playerData.initialSkinName);
		Assert.Equal(new[] { 4f, 2f }, new[] { stick.axisX.speed, stick.axisY.speed });
		Play.Do("fire 0.02");
		Assert.Equal(9, p.countBullet);
		Assert.True(Assert.Single(Active(Pool("poolBullet"))).GetComponent<BulletObject>().objBulletType[1].activeSelf);
	}

	[Fact]
	public void HeadshotIsCriticalAndMayKillOutright()
	{
		// seed 2: the first zombie's instant-kill roll misses (>= 0.25 at city 1), the second one's hits
		NewRun(1, 0, 2);
		Model_Enermy first = Spawn(3, -2, 0), second = Spawn(4, -2, 0);
		first.DamageHeadShot();
		second.DamageHeadShot();
		// WEAPON_01: 20 damage, critical x2, on MONSTER_11's 72 hp
		Assert.Equal(new[] { "32", "-40", "spriteHitState1" }, new[] { first.health.ToString(), first.textDmg.text, first.imgHitState.sprite.name });
		Assert.Equal(new[] { "0", "-40", "spriteHitState0" }, new[] { second.health.ToString(), second.textDmg.text, second.imgHitState.sprite.name });
		Assert.Equal(EnermyState.Dead, second.state);
		// the pistol's head hit is not critical
		Play.Do("call Controller_Player.UpdateBullet 0");
		first.DamageHeadShot();
		Assert.Equal("-10", first.textDmg.text);
	}

	[Fact]
	public void SlowHitHalvesSpeedDownToHalfAUnitForFiveSeconds()
	{
		NewRun(1);
		// MONSTER_32 walks about 1.16, MONSTER_11 about 0.79: half of it is under the 0.5 floor
		Model_Enermy runner = Spawn(3, -2, 8), walker = Spawn(4, -2, 0);
		float runnerSpeed = runner.speed, walkerSpeed = walker.speed;
		// a second slow within the 5 s neither halves again nor keeps the halved speed
		runner.DamageSlow();
		runner.DamageSlow();
		walker.DamageSlow();
		Assert.Equal(runnerSpeed * 0.5f, runner.speed);
		Assert.Equal(0.5f, walker.speed);
		Assert.Equal("-20", runner.textDmg.text);
		Play.Do("wait 4.9");
		Assert.Equal(runnerSpeed * 0.5f, runner.speed);
		Play.Do("wait 0.2");
		Assert.Equal(new[] { runnerSpeed, walkerSpeed }, new[] { runner.speed, walker.speed });
	}

	[Theory]
	[InlineData(1)] // STAGE_1 with 10 zombies: 5 and 5, nothing to fill
	[InlineData(10)] // STAGE_3 with 12 zombies: 4, 3, 3 and the two short go to the last named id
	public void WaveListCountsEachStageRowIdAndShuffleKeepsThem(int seed)
	{
		NewRun(1, 0, seed);
		Manager_Enermy mgr = Play.Get<Manager_Enermy>();
		List<int> list = (List<int>)Commands.Inspect("Manager_Enermy.listIndexEnermy");
		Google2u.stageRow row = mgr.selectedDB;
		int n = list.Count;
		Assert.InRange(n, row._mon_cnt_min, row._mon_cnt_max);
		Assert.Equal(n, mgr.totalCountEnermy);
		int[] ids = { row._mon1, row._mon2, row._mon3, row._mon4, row._mon5 };
		float[] rates = { row._mon1_rate, row._mon2_rate, row._mon3_rate, row._mon4_rate, row._mon5_rate };
		Dictionary<int, int> expected = new Dictionary<int, int>();
		int last = 0;
		for (int i = 0; i < ids.Length && ids[i] != -1; i++)
			expected[last = Manager_MemoryPooling.Instance.GetIndex_Enermy(ids[i])] = (int)(n * rates[i]);
		// rows 1-3 have an empty slot: it fills what the rounding left short with the last named id
		expected[last] += n - expected.Values.Sum();
		Assert.Equal(expected.OrderBy(e => e.Key), list.GroupBy(i => i).ToDictionary(g => g.Key, g => g.Count()).OrderBy(e => e.Key));
		Assert.NotEqual(list.OrderBy(i => i), list);
	}

	[Fact]
	public void LastZombieGivenThePendingCityItemDropsIt()
	{
		// seed 77: no earlier zombie of the wave rolled the city item, so the last one is given it
		NewRun(1, 0, 77);
		Manager_Enermy mgr = Play.Get<Manager_Enermy>();
		for (int i = 0; i < 1000 && mgr.bStart; i++) Play.Do("wait 0.02");
		Model_Enermy last = Engine.FindObjects<Model_Enermy>().Single(e => Math.Abs(e.transform.position.x) == 11f);
		Assert.Equal(ItemType.StageItem, last.rewardItem.type);
		for (int i = 0; i < 10 && last.state != EnermyState.Dead; i++) last.DamageBody();
		Play.Do("wait 2");
		Assert.True(Controller_Game.Instance.StageItems[last.rewardItem.amount]);
	}

	[Fact]
	public void DropAmountsFollowTheirTypeRanges()
	{
		NewRun(1);
		Model_Item item = Spawn(5, -2, 0).rewardItem;
		// rifle run: addMagazine 10, totalHunger 200, addHealth 10, addArmor 10; perGold 100
		int[][] ranges = { new[] { 10, 19 }, new[] { 10, 19 }, new[] { 1, 19 }, new[] { 10, 99 } };
		string[] labels = { "BULLET +", "FOOD +", "HEALTH +", "ARMOR +" };
		HashSet<ItemType> seen = new HashSet<ItemType>();
		for (int i = 0; i < 200; i++)
		{
			item.SetItem();
			if (item.type == ItemType.StageItem) continue;
			seen.Add(item.type);
			Assert.InRange(item.amount, ranges[(int)item.type][0], ranges[(int)item.type][1]);
			Assert.Equal(labels[(int)item.type] + item.amount, item.textItem.text);
		}
		Assert.Equal(4, seen.Count);
		item.SetMoneyItem();
		Assert.InRange(item.amount, 90, 109);
		// the city item is the one not yet collected
		Play.Do("call Controller_Game.GetStageItem 0", "call Controller_Game.GetStageItem 1", "call Controller_Game.GetStageItem 3", "call Controller_Game.GetStageItem 4");
		item.SetCityItem();
		Assert.Equal(new object[] { ItemType.StageItem, 2, "ITEM 03" }, new object[] { item.type, item.amount, item.textItem.text });
	}
}
