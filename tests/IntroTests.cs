using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The intro scene and the game's scenery.</summary>
public class IntroTests
{
	const string Caption = "2048 SEOUL. KOREA\nTHE DUTSKIRTS OF A CITY";

	static int Count(string text) { return Play.Log.Count(line => line == text); }

	/// <summary>
	/// CarControl.Start starts on the first frame (0.02 s) and loads 03_GamePlay 16.5 s
	/// later; TextAnimation waits 4 s, types one character (and one "intro_button" click) per 0.05 s
	/// wait, which is three 0.02 s frames, then waits 2 s and fades the caption out over 1 s.
	/// </summary>
	[Fact]
	public void DriveInTypesCaptionAndLoadsGamePlayAt16_5SecondsOrAtOnceOnSkip()
	{
		Play.Start(GlobalDefines.SCENE_INTRO_PLAY);
		Text caption = Play.Get<TextAnimation>().GetComponent<Text>();
		Play.Do("wait 3.9");
		Assert.Equal("", caption.text);
		Play.Do("wait 0.2");
		Assert.Equal(Caption.Substring(0, 2), caption.text);
		Play.Do("wait 2.5");
		Assert.Equal(Caption, caption.text);
		Assert.Equal(Caption.Length, Count("sound: intro_button"));
		Assert.Equal(1, Count("sound: car_engine"));
		Assert.Equal(1f, caption.color.a);
		Play.Do("wait 3.1");
		Assert.Equal(0f, caption.color.a);

		Play.Do("wait 6.7");
		Assert.False(Play.Logged("scene: 03_GamePlay"));
		Play.Do("wait 0.2");
		Assert.Equal(1, Count("scene: 03_GamePlay"));

		Play.Start(GlobalDefines.SCENE_INTRO_PLAY);
		Play.Do("wait 1", "call CarControl.ClickSkip");
		Assert.Equal(GlobalDefines.SCENE_PLAY, Engine.SceneName);
	}

	/// <summary>
	/// Each layer's tiles move left by mapSpeed (0.5, 1, 2, 4, 8, 12) per second of fixed
	/// steps; layer 6 passes -25.96 after 2.16 s and jumps 25.96 right of its partner. Roadside
	/// objects appear at x 8.85 in the upper (y -1.9..-1.46, z 0.2) or lower lane (y -3.37..-2.9,
	/// z -0.14), traffic at (8.85, 0) with z 0.2 for the first car prefab; Objects slide 18 per
	/// second and are gone after 1 s; the first ObjectMove to reach Car_Body is launched up.
	/// </summary>
	[Fact]
	public void RoadScrollsWrapsAndSpawnsRoadsideObjectsTrafficAndClouds()
	{
		Play.Start(GlobalDefines.SCENE_INTRO_PLAY);
		Transform cloud = GameObject.Find("Cloud1").transform;
		Play.Do("wait 3");
		float[] speeds = { 0.5f, 1, 2, 4, 8 };
		for (int i = 0; i < 5; i++)
			Assert.Equal(-speeds[i] * 3, GameObject.Find("Map_0" + (i + 1) + "_A").transform.position.x, 3);
		float a = GameObject.Find("Map_06_A").transform.position.x, b = GameObject.Find("Map_06_B").transform.position.x;
		Assert.Equal(25.96f - 12 * 3, b, 3);
		Assert.Equal(b + 25.96f, a, 3);
		float drift = -600 - cloud.localPosition.x;
		Assert.InRange(drift, 0.1f * 3, 0.8f * 3);

		var seen = new HashSet<Objects>(Engine.FindObjects<Objects>());
		Objects tracked = null;
		Rigidbody2D knocked = null;
		while (knocked == null && Time.time < 16)
		{
			Play.Do("wait 0.02");
			foreach (Objects o in Engine.FindObjects<Objects>().Where(o => !seen.Contains(o)))
			{
				Vector3 p = o.transform.position;
				seen.Add(o);
				Assert.Equal(8.85f, p.x);
				if (o.name.StartsWith("Truck")) Assert.Equal((0f, 0.2f), (p.y, p.z));
				else if (o.name.StartsWith("Sedan")) Assert.Equal((0f, -0.14f), (p.y, p.z));
				else Assert.True(p.z == 0.2f ? p.y >= -1.9f && p.y <= -1.46f : p.z == -0.14f && p.y >= -3.37f && p.y <= -2.9f);
				if (tracked == null) tracked = o;
			}
			if (Play.Logged("111111"))
				knocked = Engine.FindObjects<ObjectMove>().Select(o => o.GetComponent<Rigidbody2D>()).Single(r => r.gravityScale != 0);
		}
		Assert.Contains(seen, o => o.name.StartsWith("Truck") || o.name.StartsWith("Sedan"));
		Assert.Contains(seen, o => o.name.StartsWith("Rock") || o.name.StartsWith("Sign"));
		Assert.NotNull(knocked);
		Assert.Equal(0.5f, knocked.gravityScale);
		Assert.InRange(knocked.velocity.y, 0.3f, 0.5f);
		Assert.Equal(-0.1f * Mathf.Rad2Deg, knocked.angularVelocity, 3);

		// at 100 physics steps a second, frames staying at 50, the speeds per second hold
		Play.Start(GlobalDefines.SCENE_INTRO_PLAY);
		Time.fixedDeltaTime = 0.01f;
		Play.Do("wait 0.02");
		Objects first = Engine.FindObjects<Objects>().FirstOrDefault();
		while (first == null) { Play.Do("wait 0.02"); first = Engine.FindObjects<Objects>().FirstOrDefault(); }
		Play.Do("wait 0.5");
		Assert.Equal(8.85f - 18 * 0.5f, first.transform.position.x, 3);
		Assert.Equal(-0.5f * Time.time, GameObject.Find("Map_01_A").transform.position.x, 3);
		Assert.Equal(-720 * Time.time, GameObject.Find("FrontWheel").transform.localEulerAngles.z, 1);
		Play.Do("wait 0.4");
		Assert.True(first != null);
		Play.Do("wait 0.2");
		Assert.True(first == null);

		// The drift to -1000 takes minutes, longer than the intro: the cloud is placed near it.
		cloud = GameObject.Find("Cloud1").transform;
		cloud.localPosition = new Vector3(-999.95f, 300, 0);
		Play.Do("wait 1");
		Assert.InRange(cloud.localPosition.x, 999f, 1000f);
	}

	/// <summary>
	/// The sign's Update rolls 0..2 each frame; its coroutine flickers the material's alpha
	/// to 0 with the spark on and always ends a flicker back at alpha 1 before the spark goes off.
	/// Blood at y -2 sorts at depth 20 (particles 21), emits 30 per system, plays the Spine splash
	/// and both scripts hand the object back to the pool after 3 s.
	/// </summary>
	[Fact]
	public void SignFlickersAndBloodPlaysThenReturnsToPool()
	{
		Play.Start(GlobalDefines.SCENE_PLAY);
		Play.Do("wait 1");
		LayerInteractiveSiign sign = Engine.FindObjects<LayerInteractiveSiign>().Single();
		Material material = sign.GetComponent<SpriteRenderer>().material;
		bool spark = false, darkSeen = false;
		int flickers = 0;
		for (int i = 0; i < 400; i++)
		{
			Play.Do("wait 0.02");
			if (spark && !sign.sparkBolt.activeSelf) flickers++;
			spark = sign.sparkBolt.activeSelf;
			darkSeen |= spark && material.color.a == 0;
			if (!spark) Assert.Equal(1f, material.color.a);
		}
		Assert.True(darkSeen);
		Assert.True(flickers >= 2);

		Play.Do("call Manager_MemoryPooling.NewItem_BloodEffect 1,-2");
		BloodEffect blood = Engine.FindObjects<BloodEffect>().Single();
		Spine.Unity.SkeletonAnimation splash = blood.GetComponent<BloodEffect_Spine>().spineAnimBlood;
		Assert.Equal(new Vector3(1, -2, 0), blood.transform.position);
		Assert.Equal((30, 30, 21, 21), (blood.particleSystem01.particleCount, blood.particleSystem02.particleCount, blood.particle01.sortingOrder, blood.particle02.sortingOrder));
		Assert.Equal(20, splash.GetComponent<MeshRenderer>().sortingOrder);
		Assert.Equal("Z_Gorilla_Attack_Eff", splash.state.GetCurrent(0).animationName);
		Assert.False(splash.state.GetCurrent(0).loop);
		Play.Do("wait 2.9");
		Assert.True(blood.gameObject.activeSelf);
		Play.Do("wait 0.2");
		Assert.False(blood.gameObject.activeSelf);
		Assert.Equal(0, blood.particleSystem01.particleCount);
		Play.Do("call Manager_MemoryPooling.NewItem_BloodEffect 1,-2");
		Assert.Same(blood, Engine.FindObjects<BloodEffect>().Single());
	}
}
