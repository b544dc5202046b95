using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine rules the scripts rely on, each shown through the project's own scripts: trigger
/// enters by tag, pooled clones, coroutines of pooled objects, and time scale 0.
/// </summary>
public class EngineRuleTests
{
	/// <summary>
	/// Pool 9 holds Gorilla (monster 41), which no city-1 stage row spawns, so only the test's
	/// own spawns take from it.
	/// </summary>
	static MemoryPool Gorillas { get { return Play.Pool("poolEnermys.9"); } }

	static Model_Enermy SpawnGorilla(float x, float y) { return Play.Spawn(x, y, 9); }

	/// <summary>
	/// Barrel 2 stands at (4, -1.2), in the line of the player's shots. An enemy's untagged
	/// trigger entering a barrel does nothing; a Bullet-tagged one sets off ProcessExplosionCo:
	/// explosion and its collider on, barrel collider off, sound, a 0.3 s camera shake back to
	/// (0, 0, -10), explosion collider off after 0.5 s, explosion off after 1.5 s, barrel off at 3 s.
	/// </summary>
	[Fact]
	public void BarrelExplodesOnlyForBulletTriggerAndHidesAfterItsTimeline()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Do("wait 1", "call Manager_Enermy.barrels.2.ResetData", "call Manager_Enermy.barrels.1.ResetData");
		BarrelObject barrel = (BarrelObject)Commands.Inspect("Manager_Enermy.barrels.2");
		BarrelObject other = (BarrelObject)Commands.Inspect("Manager_Enermy.barrels.1");
		Transform cam = Play.Get<ShakeCamera>().transform;
		SpawnGorilla(-4, -3);
		Play.Do("wait 0.1");
		Assert.False(other.objExplosion.activeSelf);
		Assert.False(Play.Logged("sound: barrel_explosion"));

		Play.Do("fire 0.2");
		Assert.True(barrel.objExplosion.activeSelf);
		Assert.True(barrel.objExplosion.GetComponent<Collider2D>().enabled);
		Assert.False(barrel.GetComponent<Collider2D>().enabled);
		Assert.Equal(1, Play.Log.Count(line => line == "sound: barrel_explosion"));
		Assert.NotEqual(new Vector3(0, 0, -10), cam.localPosition);
		Play.Do("wait 0.5");
		Assert.Equal(new Vector3(0, 0, -10), cam.localPosition);
		Assert.False(barrel.objExplosion.GetComponent<Collider2D>().enabled);
		Assert.Equal(0f, barrel.spriteBarrel.color.a);
		Play.Do("wait 1");
		Assert.False(barrel.objExplosion.activeSelf);
		Assert.True(barrel.gameObject.activeSelf);
		Play.Do("wait 1.5");
		Assert.False(barrel.gameObject.activeSelf);
		Assert.True(other.gameObject.activeSelf);
	}

	/// <summary>
	/// The pool makes 10 clones at Start, hands out free ones, grows by a clone for the 11th, and a
	/// returned item is the next one handed out. Instantiate points each clone's references into
	/// its own hierarchy: the zones, drops and bars of every enemy belong to that enemy.
	/// </summary>
	[Fact]
	public void MemoryPoolHandsOutReusesAndGrowsWithSelfReferencingClones()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Do("wait 0.02");
		Assert.Empty(Gorillas);
		Assert.Equal(10, Engine.FindObjects<Model_Enermy>(true).Count(e => e.monsterID == 41));
		List<Model_Enermy> enemies = Enumerable.Range(0, 11).Select(i => SpawnGorilla(-8, -2)).ToList();
		Assert.Equal(11, enemies.Distinct().Count());
		Assert.Equal(11, Engine.FindObjects<Model_Enermy>(true).Count(e => e.monsterID == 41));
		foreach (Model_Enermy e in enemies)
		{
			Assert.True(e.gameObject.activeSelf);
			Assert.Equal(9, e.indexMemoryPool);
			Assert.Same(e, e.colliderBody.GetComponent<EnermyBodyZone>().modelEnermy);
			Assert.Same(e, e.colliderHead.GetComponent<EnermyHeadShotZone>().modelEnermy);
			Assert.Same(e, e.colliderLeg.GetComponent<EnermySlowZone>().modelEnermy);
			Assert.Same(e.gameObject, e.rewardItem.target);
			Assert.Same(e.transform, e.moneyItem.transform.parent);
			Assert.Same(e.transform, e.healthBar.transform.parent);
		}

		Manager_MemoryPooling.Instance.RemoveItem_Enermy(enemies[3].gameObject);
		Assert.False(enemies[3].gameObject.activeSelf);
		Assert.Equal(10, Gorillas.Cast<GameObject>().Count());
		Assert.Same(enemies[3], SpawnGorilla(-8, -2));
		Assert.Equal(11, Engine.FindObjects<Model_Enermy>(true).Count(e => e.monsterID == 41));
	}

	/// <summary>
	/// A gorilla spawned on the player attacks it every 0.8 s through its coroutines. Back in the
	/// pool its coroutines stop, so the player takes no more hits; handed out again, ResetData
	/// starts them anew and the hits resume.
	/// </summary>
	[Fact]
	public void PooledEnemyCoroutinesStopInThePoolAndRestartOnReuse()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Do("wait 1");
		Model_Player player = Play.Get<Model_Player>();
		int Life() { return player.health + player.armor; }
		Vector3 at = player.transform.position;
		int full = Life();
		Model_Enermy gorilla = SpawnGorilla(at.x, at.y);
		Play.Do("wait 1");
		int hit = Life();
		Assert.True(hit < full);

		Manager_MemoryPooling.Instance.RemoveItem_Enermy(gorilla.gameObject);
		Play.Do("wait 2");
		Assert.Equal(hit, Life());

		Assert.Same(gorilla, SpawnGorilla(at.x, at.y));
		Play.Do("wait 1");
		Assert.True(Life() < hit);
	}

	/// <summary>
	/// Escape in the game pauses (ClickMenu sets timeScale 0): the 0.5 s scaled wait before the run
	/// starts and the day intro's fade stand still, while the 0.5 s realtime guard of the Escape key
	/// runs out, so a second press resumes.
	/// </summary>
	[Fact]
	public void PauseStopsScaledWaitsAndTweensButNotRealtimeWaits()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		View_Game view = Play.Get<View_Game>();
		Play.Do("key Escape", "wait 2");
		Assert.True(Play.Get<Controller_Game>().objMenuPopup.activeSelf);
		Assert.Equal("", view.textDayIntro.text);
		Assert.False(Play.Logged("Model ResetData"));

		Play.Do("key Escape", "wait 0.6");
		Assert.False(Play.Get<Controller_Game>().objMenuPopup.activeSelf);
		Assert.Equal("DAY 1", view.textDayIntro.text);
		Play.Do("key Escape");
		float alpha = view.cavasGroupIntro.alpha;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Play.Do("wait 1");
		Assert.Equal(alpha, view.cavasGroupIntro.alpha);
		Play.Do("key Escape", "wait 0.5");
		Assert.Equal(1f, view.cavasGroupIntro.alpha);
	}
}
