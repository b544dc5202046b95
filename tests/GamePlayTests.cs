/*
 * Plays whole runs of the play scene through text commands and checks what the game did. NewRun
 * starts a run from a main weapon, a sub weapon and a seed; the first test's comment shows that
 * NewRun(3, 2) runs on seed 1. Play.Do then moves game time forward and feeds stick, fire, tap and
 * call input. The assertions read models, memory pools and HUD texts by object name. Pool, Active
 * and Spawn come in through the static import of Play. Spawn takes a position and a pool index, as
 * its uses here show. Several tests count the active members of a pool before and after an action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>A run in 03_GamePlay, driven by the start's commands.</summary>
public class GamePlayTests
{
	/// <summary>
	/// If no object has the name, GameObject.Find returns null and this throws a null reference,
	/// which fails the test at that point.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void NewRunStartsDayOneWithSheetStatsMapAndIntro()
	{
		// seed 1: Controller_Map rolls rain and fog both on
		Model_Player p = NewRun(3, 2);
		Controller_Game game = Controller_Game.Instance;
		// A new run is day 1, city 1, with 0 coins.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { game.currentDay, game.currentCity, game.coin });
		// HP 100, ARMOR 100, HUNGRY 200; WEAPON_03: damage 60, magazine 30, m_spd 3.5
		Assert.Equal(new[] { 100, 100, 200, 30, 60 }, new[] { p.totalHealth, p.totalArmor, p.totalHunger, p.totalcountBullet, p.attackDamage });
		// The vertical stick speed is half of the weapon's m_spd: 3.5 / 2 = 1.75. The jump test
		// shows the same ratio, 4 across and 2 up.
		Assert.Equal(1.75f, Play.Get<ETCJoystick>().axisY.speed);
		Assert.Equal(new[] { "100", "30", "100", "0" }, new[] { Text("Hp"), Text("Bullet"), Text("Armor"), Text("Coin") });
		// Sub weapon 2 shows the turret button, and no bomb button exists.
		Assert.True(GameObject.Find("TurretButton") != null && GameObject.Find("BombButton") == null);
		Assert.Equal("ZOMBIE : 0/" + game.mgrEnermy.totalCountEnermy, Text("Zombie"));
		Manager_Map maps = game.mgrMap;
		// Only the map for city 1, at index 1, is active.
		Assert.Equal(new[] { false, true, false, false, false, false }, maps.objMaps.Select(m => m.activeSelf));
		Controller_Map map = maps.objMaps[1].GetComponent<Controller_Map>();
		Assert.True(map.objRain.activeSelf && map.objFog.activeSelf);
		Play.Do("wait 0.5");
		// Half a second in, the first fog layer has already drifted left past x = -13.
		Assert.True(map.objFog.GetComponent<Controller_Fog>().objFog01.transform.position.x < -13f);
		Assert.Equal(new[] { "DAY 1", "STAGE 1" }, new[] { Text("DayIntroText"), Text("StageIntroText") });
		Assert.Equal(1f, game.view.cavasGroupIntro.alpha);
		Assert.True(Play.Logged("sound: s05_01"));
		Play.Do("wait 3");
		// After 3 more seconds the intro canvas group has faded fully out.
		Assert.Equal(0f, game.view.cavasGroupIntro.alpha);
	}

	[Fact]
	public void WaveSpawnsTheStageRowFromBothEdgesThroughThePools()
	{
		// seed 6: city 1 draws STAGE_2 (ids 11 and 13, half each), 10 enemies, 2 barrels
		NewRun(1, 0, 6);
		Manager_Enermy mgr = Play.Get<Manager_Enermy>();
		// The stage row gives stage id 2, 10 enemies and 100 gold per kill.
		Assert.Equal(new[] { 2, 10, 100 }, new[] { mgr.selectedDB._stageid, mgr.totalCountEnermy, mgr.perGold });
		// At the start exactly one enemy is active, drawn from pool 0 or pool 2. These are the two
		// monster ids of the stage.
		Transform first = Assert.Single(Active(Pool("poolEnermys.0")).Concat(Active(Pool("poolEnermys.2")))).transform;
		// New enemies appear at x = 11 or x = -11, one on each side of the screen.
		Assert.Equal(11f, Math.Abs(first.position.x));
		Assert.InRange(first.position.y, -2.5f, -0.7f);
		BarrelObject[] barrels = mgr.barrels.Where(b => b.gameObject.activeSelf).ToArray();
		Assert.Equal(2, barrels.Length);
		// A barrel's sorting order is its y times -10, cut to an int. For example, y = -2.3 gives
		// 23, so lower barrels draw in front.
		Assert.All(barrels, b => Assert.Equal((int)(b.transform.position.y * -10f), b.spriteBarrel.sortingOrder));
		Play.Do("wait 18");
		Assert.False(mgr.bStart);
		// After 18 s the wave is done. Its 10 enemies split evenly: 5 in pool 0, none in pool 1, 5
		// in pool 2.
		Assert.Equal(new[] { 5, 0, 5 }, new[] { 0, 1, 2 }.Select(i => Active(Pool("poolEnermys." + i)).Count));
		// Commands.Inspect reads a member by its "Type.member" path, here the array of enemy
		// pools.
		MemoryPool[] pools = (MemoryPool[])Commands.Inspect("Manager_MemoryPooling.poolEnermys");
		string[] spawners = { "NewItem_Enermy", "NewItem_EnermyStageType01", "NewItem_EnermyStageType02", "NewItem_EnermyStageType03",
			"NewItem_EnermyStageType04", "NewItem_EnermyStageType05", "NewItem_EnermyStageType06" };
		// For each spawner, the highest pool index it may draw from, in the same order as the
		// spawners.
		int[] highest = { 9, 1, 3, 5, 6, 7, 8 };
		Vector3 at = new Vector3(7, -2.5f, 0);
		// Each pass must add exactly one active enemy at (7, -2.5), in a pool no higher than
		// allowed, carrying that pool's index. It is then returned, so the next pass starts from
		// the same count.
		for (int s = 0; s < spawners.Length; s++)
		{
			int before = pools.Sum(pool => Active(pool).Count);
			Play.Do("call Manager_MemoryPooling." + spawners[s] + " 7,-2.5");
			Assert.Equal(before + 1, pools.Sum(pool => Active(pool).Count));
			// FindIndex gives -1 when no pool holds an enemy at that spot, and the InRange check
			// then fails.
			int i = Array.FindIndex(pools, pool => Active(pool).Any(g => g.transform.position == at));
			Assert.InRange(i, 0, highest[s]);
			GameObject spawned = Active(pools[i]).First(g => g.transform.position == at);
			Assert.Equal(i, spawned.GetComponent<Model_Enermy>().indexMemoryPool);
			Manager_MemoryPooling.Instance.RemoveItem_Enermy(spawned);
			Assert.False(spawned.activeSelf);
		}
		// FindItem takes the nearest active one, only inside x -8.3..8.3
		Spawn(9, -2.5f, 4);
		Model_Enermy near = Spawn(6, -2.5f, 4);
		// The enemy at x = 9 is nearest to the probe but lies outside -8.3..8.3, so the one at x =
		// 6 is returned.
		Assert.Same(near.gameObject, pools[4].FindItem(new Vector3(9, -2.5f, 0)));

		// countEnermyType above the prefab count leaves no empty slot to draw from or clear
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Get<Manager_MemoryPooling>().countEnermyType = 12;
		for (int n = 0; n < 30; n++) Play.Do("call Manager_MemoryPooling.NewItem_Enermy 7,-2.5");
		pools = (MemoryPool[])Commands.Inspect("Manager_MemoryPooling.poolEnermys");
		Assert.True(pools.Sum(pool => Active(pool).Count) >= 30);
		// ClearItem_Enermy must deactivate every active enemy in every pool, including those from
		// the extra types.
		Play.Do("call Manager_MemoryPooling.ClearItem_Enermy");
		Assert.Equal(0, pools.Sum(pool => Active(pool).Count));
	}

	[Fact]
	public void StickMovesFacesClampsAndSortsThePlayer()
	{
		Model_Player p = NewRun(1);
		Play.Do("move right 1");
		// The run starts at x = 0, and this weapon moves 4 units a second across, so 1 s to the
		// right gives x = 4.
		Assert.Equal(4f, p.transform.position.x, 3);
		Assert.Equal(1f, p.transform.localScale.x);
		Play.Do("move left 0.5");
		Assert.Equal(2f, p.transform.position.x, 3);
		// Facing left flips both the player and its state bar to a scale of -1.
		Assert.Equal(new[] { -1f, -1f }, new[] { p.transform.localScale.x, p.objStateBar.transform.localScale.x });
		Play.Do("move down 2");
		// Sorting order is y times -10: -3.4 gives 34.
		Assert.Equal(34, p.playerData.GetComponent<MeshRenderer>().sortingOrder);
		// 2 s down at 2 units a second would go past -3.4, so y is clamped there. Later, 3 s up is
		// clamped at -0.8.
		Assert.Equal(-3.4f, p.transform.position.y, 3);
		Play.Do("move up 3");
		Assert.Equal(-0.8f, p.transform.position.y, 3);
		Play.Do("move left 5");
		// 5 s left from x = 2 would reach -18, but x stops at -12.
		Assert.Equal(-12f, p.transform.position.x, 3);
	}

	[Fact]
	public void FireSpendsPooledBulletsWithPelletsPiercingReloadBarAndKnife()
	{
		Model_Player p = NewRun(2);
		Play.Do("fire 0.02");
		// Weapon 2 starts with 40 bullets. One shot spends one bullet and puts 8 pellets into the
		// bullet pool.
		Assert.Equal(39, p.countBullet);
		Assert.Equal(8, Active(Pool("poolBullet")).Count);
		Assert.Equal("39", Text("Bullet"));
		Play.Do("wait 0.28");
		// the bar fills over WEAPON_02's fire_delay 0.6 s
		Assert.Equal(0.5f, p.rendererWeaponDelayBar.transform.localScale.x, 1);
		Assert.Equal(1f, p.rendererWeaponDelayBar.color.a);
		Play.Do("wait 1");
		Assert.Equal(0f, p.rendererWeaponDelayBar.color.a);
		// Once the delay is over, the bar is hidden and all pellets are back in the pool.
		Assert.Empty(Active(Pool("poolBullet")));
		Play.Do("fire 2");
		// Holding fire for 2 s with a 0.6 s delay fires at 0, 0.6, 1.2 and 1.8 s: 39 - 4 = 35.
		Assert.Equal(35, p.countBullet);
		// each knife tap after a shot is one attack of its own
		Play.Do("wait 1", "tap KnifeButton", "wait 1", "tap KnifeButton");
		Assert.Equal(33, p.countBullet);
		Assert.True(p.bKnifeMode);
		Assert.Equal(1f, p.animator.GetFloat("KnifeValue"));
		Play.Do("fire 0.02");
		// Firing again leaves knife mode.
		Assert.False(p.bKnifeMode);

		// the sniper's bullet goes on through the enemy it hits
		p = NewRun(3);
		Model_Enermy zombie = Spawn(3, -2, 0);
		Play.Do("fire 0.2");
		// MONSTER_11 at city 1 has 72 health, and one sniper hit of 60 leaves 12.
		Assert.Equal(72 - 60, zombie.health);
		// The single bullet is still active past x = 4, beyond the zombie at x = 3.
		Assert.True(Assert.Single(Active(Pool("poolBullet"))).transform.position.x > 4);

		// at 100 physics steps a second, frames staying at 50, a rifle bullet flies its 20 and a
		// turret bullet its 15 a second: turret bullets 0.2 s apart stand 3 apart (its first use
		// fires two at once, so positions are taken once each)
		NewRun(1, 2);
		Time.fixedDeltaTime = 0.01f;
		Play.Do("fire 0.02");
		Transform shot = Assert.Single(Active(Pool("poolBullet"))).transform;
		float x = shot.position.x;
		Play.Do("wait 0.1");
		// 0.1 s at 20 units a second moves the rifle bullet 2 units.
		Assert.Equal(x + 2, shot.position.x, 3);
		Play.Do("call Controller_Player.ClickTurret", "wait 1.5");
		// Distinct collapses the pair fired together on the turret's first use, so each firing
		// time counts once. Then 15 units a second × 0.2 s = 3.
		float[] xs = Active(Pool("poolBulletTurret")).Select(b => b.transform.position.x).Distinct().OrderDescending().ToArray();
		Assert.Equal(3, xs[0] - xs[1], 3);
	}

	[Fact]
	public void JumpRollsWithClipEventsForOneHungerStep()
	{
		Model_Player p = NewRun(1);
		ETCJoystick stick = Play.Get<ETCJoystick>();
		int hunger = p.hunger;
		Play.Do("tap JumpButton");
		// The first jump tap starts the roll and costs 5 hunger.
		Assert.True(p.animator.GetBool("Roll"));
		Assert.Equal(hunger - 5, p.hunger);
		Assert.Equal((hunger - 5).ToString(), Text("Hunger"));
		Play.Do("wait 0.1", "tap JumpButton");
		// A second tap while rolling costs nothing more.
		Assert.Equal(hunger - 5, p.hunger);
		Assert.True(p.bJump);
		// While the roll lasts, both stick speeds double from 4 and 2, and the animator runs at
		// speed 2.
		Assert.Equal(new[] { 8f, 4f, 2f }, new[] { stick.axisX.speed, stick.axisY.speed, p.animator.speed });
		Play.Do("wait 0.4");
		Assert.False(p.bJump || p.animator.GetBool("Roll"));
		Assert.Equal(new[] { 4f, 2f }, new[] { stick.axisX.speed, stick.axisY.speed });
		// 8 units a second from JumpStart (0.05) to JumpEnd (0.45) at clip speed 2
		Assert.Equal(1.6f, p.transform.position.x, 3);
	}

	[Fact]
	public void EnemiesWalkAttackTakeHitsDieDropAndReturnToPool()
	{
		// seed 2: nothing else crosses the sniper's line, and the body-shot zombie carries a reward
		Model_Player p = NewRun(3, 2, 2);
		Model_Enermy walker = Spawn(-1.5f, -2, 0);
		Play.Do("wait 0.2");
		// A walker on the player's left turns to face the player, with a scale of -1.
		Assert.Equal(-1f, walker.transform.localScale.x);
		Model_Enermy head = Spawn(2, -2.6f, 0), body = Spawn(4, -2, 0);
		Play.Do("fire 0.3");
		// MONSTER_11 at city 1: 60 + 12 hp; the sniper's 60 doubles on the head
		Assert.Equal(EnermyState.Dead, head.state);
		// The head shot deals 60 × 2 = 120 damage, enough to kill.
		Assert.Equal("-120", head.textDmg.text);
		Assert.True(head.deathEffect.activeSelf);
		// The body shot deals 60, which leaves 72 - 60 = 12.
		Assert.Equal(new[] { "12", "-60" }, new[] { body.health.ToString(), body.textDmg.text });
		Assert.NotEmpty(Active(Pool("poolBloodEffect")));
		// Until gives the walker up to 5 s of game time to reach the player and strike.
		Until(() => p.armor < 100);
		Assert.Equal(EnermyState.Attack, walker.state);
		Assert.True(walker.transform.position.x > -1.5f);
		// MONSTER_11's damage 3: armor takes (int)(3 * 0.7), health the rest
		Assert.Equal(new[] { 98, 99 }, new[] { p.armor, p.health });
		Play.Do("wait 0.1");
		Assert.True(Play.Get<View_Player>().imageDimRed.color.a > 0);
		// The camera has been moved off its rest position of (0, 0, -10), so it is shaking.
		Assert.NotEqual(new Vector3(0, 0, -10), Play.Get<ShakeCamera>().transform.localPosition);
		Play.Do("tap TurretButton");
		Until(() => body.state == EnermyState.Dead);
		// The turret deals 7 damage per hit, and the body zombie had 12 health left, so a hit
		// showing -7 finishes it.
		Assert.Equal("-7", body.textDmg.text);
		Play.Do("wait 0.5");
		Assert.Equal("MONEY +" + body.moneyItem.amount, body.moneyItem.textItem.text);
		Assert.True(body.moneyItem.textItem.enabled && body.rewardItem.textItem.enabled);
		Play.Do("wait 1");
		// Once both drops are collected, the coins equal their two amounts added together.
		Assert.Equal(head.moneyItem.amount + body.moneyItem.amount, Controller_Game.Instance.coin);
		Assert.Equal(Controller_Game.Instance.coin.ToString("n0"), Text("Coin"));
		Assert.False(head.gameObject.activeSelf);
		// the turret's head hit that does not kill removes what its text shows, 72 - 5 × 7; its leg hit wears off after 5 s
		Model_Enermy hit = Spawn(-9, -2, 0);
		hit.DamageHeadShot_Turret();
		Assert.Equal(new[] { "37", "-35" }, new[] { hit.health.ToString(), hit.textDmg.text });
		float speed = hit.speed;
		hit.DamageSlow_Turret();
		// The slow halves the speed, but never below 0.5.
		Assert.Equal(Math.Max(speed * 0.5f, 0.5f), hit.speed);
		Play.Do("wait 5.1");
		Assert.Equal(speed, hit.speed);
	}

	static void Until(Func<bool> done)
	{
		// Stops after 250 steps of 0.02 s, that is 5 s, without failing. The caller's next
		// assertion reports a condition that never came true.
		for (int i = 0; i < 250 && !done(); i++) Play.Do("wait 0.02");
	}

	[Fact]
	public void PickUpsApplyThemselvesAndUpdateTheHud()
	{
		Model_Player p = NewRun(1);
		// Taking damage and firing first push health, armor and bullets below their totals, so
		// each pickup has room to add.
		Play.Do("call Model_Player.Damage 40", "fire 0.5");
		Model_Item item = Spawn(10, -2, 0).rewardItem;
		string[] texts = { "Bullet", "Hunger", "Hp", "Armor" };
		Func<int>[] stats = { () => p.countBullet, () => p.hunger, () => p.health, () => p.armor };
		int[] totals = { p.totalcountBullet, p.totalHunger, p.totalHealth, p.totalArmor };
		// The index t is both the item type's value and the position of its text and stat in the
		// arrays above.
		foreach (int t in new[] { 1, 0, 2, 3 })
		{
			int tries = 0;
			// SetItem is rolled again until it gives type t, with at most 100 tries.
			do item.SetItem(); while ((int)item.type != t && ++tries < 100);
			// A pickup never raises a stat past its total.
			int expected = Math.Min(stats[t]() + item.amount, totals[t]);
			item.SetEnable(true);
			// 1.2 s is enough for the item to be collected and applied.
			Play.Do("wait 1.2");
			Assert.Equal(expected, stats[t]());
			Assert.Equal(expected.ToString(), Text(texts[t]));
		}
		item.SetMoneyItem();
		item.SetEnable(true);
		Play.Do("wait 1.2");
		// Coins started at 0, so after the money item they equal its amount.
		Assert.Equal(item.amount, Controller_Game.Instance.coin);
		Assert.Equal(item.amount.ToString(), Text("Coin"));
		item.SetCityItem();
		item.SetEnable(true);
		Play.Do("wait 1.2");
		Assert.True(Controller_Game.Instance.StageItems[item.amount]);
		// StageItems counts from 0 but the HUD names count from 1, so item 0 shows as StageItem1.
		Assert.NotNull(GameObject.Find("StageItem" + (item.amount + 1)));
		Assert.True(Play.Logged("sound: s03_16"));
	}
}
