/*
 * Builds each scene's objects in code whenever the engine loads it. Register binds scene names to
 * builder methods, and each builder creates GameObjects with the helpers below, adds the scripts
 * and assigns the fields those scripts read, linking scripts both ways where they talk to each
 * other. Buttons are SceneButtons carrying a target and a method name, which is what Commands.Call
 * and Tap look up and run. Bullets, blood and enemies are built once and turned into prefabs
 * through Engine.Prefab for the pooling manager. Placeholders then fills only the sprite and sound
 * fields still empty after the explicit assignments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The part the scene files play: one builder per scene makes the objects and components the
/// scripts look up or bind, with their fields set as the scene sets them. Art and sound are blank
/// placeholders.
/// </summary>
public static class Scenes
{
	public const string Logo = "00_Logo";

	public static void Register()
	{
		// The logo name is defined here while the others come from GlobalDefines, so a LoadScene
		// with those constants reaches these builders.
		Engine.RegisterScene(Logo, BuildLogo);
		Engine.RegisterScene(GlobalDefines.SCENE_TITLE, BuildTitle);
		Engine.RegisterScene(GlobalDefines.SCENE_INTRO_PLAY, BuildIntro);
		Engine.RegisterScene(GlobalDefines.SCENE_PLAY, BuildGame);
	}

	#region Helpers

	/// <summary>
	/// Parenting with worldPositionStays false makes x and y local, so a child at (0, 2.2) sits 2.2
	/// above its parent wherever that is; the active flag is applied last, after the place is set.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component
	{
		return Go(name, parent, x, y, active).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The Image gives the button a graphic; target and method are what Commands matches against
	/// the target's type name and then calls.
	/// </summary>
	static GameObject Button(string name, Transform parent, Component target, string method, bool active = true)
	{
		SceneButton button = Add<SceneButton>(name, parent, 0, 0, active);
		button.target = target;
		button.method = method;
		button.gameObject.AddComponent<Image>();
		return button.gameObject;
	}

	/// <summary>
	/// Colliders are triggers unless told otherwise; an offset of half the height puts the bottom
	/// edge at the pivot, so height 0.9 with offset 0.45 spans 0 to 0.9.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, float offsetY = 0, bool trigger = true)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0, offsetY);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Without a name the source gets no clip.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip = null)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		if (clip != null) source.clip = new AudioClip(clip);
		return source;
	}

	/// <summary>
	/// A clip event: this many seconds into the clip, the named method is called.
	/// </summary>
	static KeyValuePair<float, string> At(float time, string method) { return new KeyValuePair<float, string>(time, method); }

	/// <summary>Gives the unset sprite and sound fields blank placeholders, six to an array.</summary>
	static T Placeholders<T>(T component) where T : Component
	{
		// Only public instance fields are touched; a field already set keeps its value, but an
		// empty array counts as unset.
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			object value = f.GetValue(component);
			if (value != null && !(value is Array && ((Array)value).Length == 0)) continue;
			// Each placeholder takes its field's name.
			if (f.FieldType == typeof(Sprite)) f.SetValue(component, new Sprite(f.Name));
			if (f.FieldType == typeof(AudioClip)) f.SetValue(component, new AudioClip(f.Name));
			if (f.FieldType == typeof(Sprite[]) || f.FieldType == typeof(AudioClip[]))
			{
				// Arrays get six elements named by field and index, so a Sprite[] field called
				// icons gets icons0 to icons5.
				Array items = Array.CreateInstance(f.FieldType.GetElementType(), 6);
				for (int i = 0; i < 6; i++)
					items.SetValue(f.FieldType == typeof(Sprite[]) ? (object)new Sprite(f.Name + i) : new AudioClip(f.Name + i), i);
				f.SetValue(component, items);
			}
		}
		return component;
	}

	static SkeletonAnimation Spine(string name, Transform parent, bool active = true)
	{
		SkeletonAnimation spine = Add<SkeletonAnimation>(name, parent, 0, 0, active);
		spine.gameObject.AddComponent<MeshRenderer>();
		return spine;
	}

	#endregion

	/// <summary>The logo plays for three seconds; its animation ends by calling CI.LoadTitle.</summary>
	static void BuildLogo()
	{
		CI ci = Add<CI>("CI");
		Animator animator = ci.gameObject.AddComponent<Animator>();
		animator.AddClip("Play", 3f, At(3f, "LoadTitle"));
		animator.SetBool("Play", true);
	}

	static void BuildTitle()
	{
		Transform canvas = Go("Canvas").transform;
		TitleController title = Add<TitleController>("TitleController");
		title.buildingBg = Go("BuildingBg", canvas);
		title.buildingBack = Go("BuildingBack", canvas);
		title.buildingFront = Go("BuildingFront", canvas);
		title.imageTitle = Add<Image>("Title", canvas);
		title.imageSubTitle = Add<Image>("SubTitle", canvas);
		title.imagePressToPlay = Go("PressToPlay", canvas);
		title.pressAnim = title.imagePressToPlay.AddComponent<Animator>();
		title.buttonMenu = Go("ButtonMenu", canvas, 600, -320);
		// New and Continue start inactive, so neither can be tapped until the title script
		// activates them; ButtonMenu sits at (600, -320).
		title.objNew = Button("New", title.buttonMenu.transform, title, "Button_PressToPlay", false);
		title.objContinue = Button("Continue", title.buttonMenu.transform, title, "ClickContinue", false);
		title.textContinueInfo = Label("ContinueInfo", title.objContinue.transform);
		title.objRemoveADButton = Button("RemoveAD", canvas, title, "ClickRemoveAD");
		title.blackFade = Add<Image>("BlackFade", canvas);
		title.blackFade.color = new Color(0, 0, 0, 1);

		// The popup and the title controller hold each other, and the popup's back fade is the
		// same Image as the title's opaque black fade, so both scripts drive one layer.
		ItemPopup popup = Add<ItemPopup>("ItemPopup", canvas);
		popup.tag = "Popup";
		popup._TitleController = title;
		title._ItemPopup = popup;
		title.buttonClose = Button("ButtonClose", canvas, popup, "PopupClose");
		popup.blackFadeBack = title.blackFade;
		// The front fade starts inactive and fully transparent.
		popup.blackFadeFront = Add<Image>("BlackFadeFront", canvas, 0, 0, false);
		popup.blackFadeFront.color = new Color(0, 0, 0, 0);
		popup.startButton = Button("StartButton", popup.transform, popup, "GameStart").GetComponent<Image>();
		popup.guns = new GameObject[3];
		// Guns get indexType 1 to 3 and the gun flag; the five items get 0 to 4 in the order Bomb,
		// Aggro, Turret, Magazine, Buff.
		for (int i = 0; i < 3; i++) popup.guns[i] = Entry("Gun" + (i + 1), popup.transform, i + 1, true);
		string[] items = { "Bomb", "Aggro", "Turret", "Magazine", "Buff" };
		popup.items = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++) popup.items[i] = Entry(items[i], popup.transform, i, false);
		// Runs after guns and items are set, so only the popup's still-empty sprite and sound
		// fields are filled.
		Placeholders(popup);

		// The exit panel, and so its OK and No buttons, starts hidden.
		title.objExit = Go("ExitPanel", canvas, 0, 0, false);
		Button("ExitOK", title.objExit.transform, title, "ClickExitOK");
		Button("ExitNo", title.objExit.transform, title, "ClickExitNo");
		Go("IABEventListener").AddComponent<Prime31.CysaVikGoogleIABEventListener>();
	}

	static GameObject Entry(string name, Transform parent, int indexType, bool gun)
	{
		ObjectActive entry = Placeholders(Add<ObjectActive>(name, parent));
		entry.gameObject.AddComponent<Image>();
		entry.indexType = indexType;
		entry._isGun = gun;
		return entry.gameObject;
	}

	static void BuildIntro()
	{
		Transform canvas = Go("Canvas").transform;
		CarControl car = Add<CarControl>("CarControl");
		// The car and CarPos both start at (-10, -1.2); the wheels sit 1.1 either side of the
		// car's centre and 0.5 below it.
		car.myCar = Go("Car", null, -10, -1.2f);
		car.frontWheel = Go("FrontWheel", car.myCar.transform, 1.1f, -0.5f);
		car.backWheel = Go("BackWheel", car.myCar.transform, -1.1f, -0.5f);
		car.carSound = Sound(car.myCar, "car_engine");
		// The engine loop is playing but silent when the scene starts.
		car.carSound.volume = 0;
		car.carSound.Play(); // plays on awake, looped
		car.carBody = Go("Car_Body", null, 0, -1.7f);
		// The body carries two WheelJoint2D components and a solid 3 by 1 box, not a trigger.
		car.carBody.AddComponent<WheelJoint2D>();
		car.carBody.AddComponent<WheelJoint2D>();
		Box(car.carBody, 3f, 1f, 0, false);
		car.carPos = Go("CarPos", null, -10, -1.2f);
		car.blackFade = Add<Image>("BlackFade", canvas);
		car.imageCysaVik = Add<SpriteRenderer>("CysaVik").gameObject;
		car.imagedeathCity = Go("DeathCity", canvas, 0, 200);
		car.rotateSpeed = 720;
		car.carSpeed = 10;
		Button("Skip", canvas, car, "ClickSkip");

		MapControl map = Add<MapControl>("MapControl");
		map.mapSpeed = new float[] { 0.5f, 1f, 2f, 4f, 8f, 12f };
		GameObject[] tiles = new GameObject[12];
		// Tile i belongs to map i/2+1, with A for even i and B for odd; B tiles sit 25.96 to the
		// right of A, so i = 5 gives Map_03_B at x 25.96.
		for (int i = 0; i < 12; i++) tiles[i] = Go("Map_0" + (i / 2 + 1) + (i % 2 == 0 ? "_A" : "_B"), map.transform, i % 2 * 25.96f);
		map.Map_01_A = tiles[0]; map.Map_01_B = tiles[1]; map.Map_02_A = tiles[2]; map.Map_02_B = tiles[3];
		map.Map_03_A = tiles[4]; map.Map_03_B = tiles[5]; map.Map_04_A = tiles[6]; map.Map_04_B = tiles[7];
		map.Map_05_A = tiles[8]; map.Map_05_B = tiles[9]; map.Map_06_A = tiles[10]; map.Map_06_B = tiles[11];
		// These lists hold prefabs; the trash can and cone use ObjectMove and so get a
		// gravity-free rigid body in Roadside.
		map.objects = new[] { Roadside<Objects>("Rock"), Roadside<Objects>("Sign"), Roadside<ObjectMove>("TrashCan"), Roadside<ObjectMove>("Cone") };
		map.objectCar = new[] { Roadside<Objects>("Truck"), Roadside<Objects>("Sedan") };

		Add<Text>("Caption", canvas).gameObject.AddComponent<TextAnimation>();
		// Three clouds at x -600, 0 and 600, all at y 300 on the canvas.
		for (int i = 0; i < 3; i++) Add<Cloud>("Cloud" + (i + 1), canvas, -600 + 600 * i, 300);
	}

	/// <summary>A roadside or traffic prefab; bodies that the car knocks away have a rigid body without gravity.</summary>
	static GameObject Roadside<T>(string name) where T : Component
	{
		GameObject go = Go(name);
		go.AddComponent<T>();
		Box(go, 0.5f, 0.5f, 0, false);
		// Only ObjectMove objects get the rigid body, with gravity off so they do not fall; the
		// box on every roadside object is solid.
		if (typeof(T) == typeof(ObjectMove)) go.AddComponent<Rigidbody2D>().gravityScale = 0;
		return Engine.Prefab(go);
	}

	static void BuildGame()
	{
		Transform canvas = Go("Canvas").transform;
		ShakeCamera cam = Add<ShakeCamera>("Main Camera", null, 0, 0);
		// The camera sits at z -10, in front of everything built at z 0.
		cam.transform.localPosition = new Vector3(0, 0, -10);

		Controller_Game game = Add<Controller_Game>("Controller_Game");
		Sound(game.gameObject);
		game.gameObject.AddComponent<Google2u.system>();
		game.gameObject.AddComponent<Google2u.weapon>();
		game.gameObject.AddComponent<Google2u.monster>();
		game.gameObject.AddComponent<Google2u.stage>();
		// Five stage-item slots, the same count as the five stage-item images on the view and the
		// five sub-weapon buttons.
		game.StageItems = new bool[5];
		Placeholders(game);
		Go("IABEventListener").AddComponent<Prime31.CysaVikGoogleIABEventListener>();

		// The stick comes before the player, so in each frame it moves the player before
		// Model_Player.Update keeps it in the walkable band.
		ETCJoystick move = Add<ETCJoystick>("MoveJoystick", canvas);
		// The player is built before the HUD, which takes two of the state bar's children by
		// index.
		Model_Player model = BuildPlayer();
		Controller_Player player = Add<Controller_Player>("Controller_Player");
		// Player controller and model point to each other, and the game controller reaches the
		// player through game.player.
		player.model = model;
		model.controller = player;
		player.scriptCam = cam;
		game.player = player;
		Placeholders(player);

		View_Player hud = Add<View_Player>("HUD", canvas);
		player.view = hud;
		hud.imageHp = Add<Image>("HpBar", hud.transform);
		hud.imageBullet = Add<Image>("BulletBar", hud.transform);
		hud.imageHunger = Add<Image>("HungerBar", hud.transform);
		hud.imageArmor = Add<Image>("ArmorBar", hud.transform);
		hud.textHp = Label("Hp", hud.transform);
		hud.textBullet = Label("Bullet", hud.transform);
		hud.textHunger = Label("Hunger", hud.transform);
		hud.textArmor = Label("Armor", hud.transform);
		// Indexes 0 and 1 are Hp_Mini and Armor_Mini only because BuildPlayer creates them before
		// the delay bars.
		hud.Hp_Mini = model.objStateBar.transform.GetChild(0);
		hud.Armor_Mini = model.objStateBar.transform.GetChild(1);
		hud.imageBombs = new Image[3];
		for (int i = 0; i < 3; i++) hud.imageBombs[i] = Add<Image>("BombIcon" + (i + 1), hud.transform);
		hud.imageDimRed = Add<Image>("DimRed", canvas);
		hud.imageDimRed.color = new Color(1, 0, 0, 0);

		// The stick moves the model's transform and reports start, left, right and end to the
		// model's movement methods.
		move.target = model.transform;
		move.onMoveStart += model.PlayerMove;
		move.onMoveLeft += model.PlayerMoveLeft;
		move.onMoveRight += model.PlayerMoveRight;
		move.onMoveEnd += model.PlayerMoveEnd;
		player.move = move;
		// Down, pressed and up go to ClickGun, PressFire and FireEnd; the knife shares FireEnd for
		// its release, and Commands.Fire finds this button by the name FireButton.
		ETCButton fire = Add<ETCButton>("FireButton", canvas);
		fire.onDown += model.ClickGun;
		fire.onPressed += model.PressFire;
		fire.onUp += model.FireEnd;
		player.btnFire = fire;
		ETCButton knife = Add<ETCButton>("KnifeButton", canvas);
		knife.onDown += model.ClickKnife;
		knife.onUp += model.FireEnd;
		Button("JumpButton", canvas, model, "Jump");
		string[] subWeapons = { "ClickBomb", "ClickAggro", "ClickTurret", "ClickMagazine", "ClickBuff" };
		player.objButtons_SubWeapon = new GameObject[subWeapons.Length];
		for (int i = 0; i < subWeapons.Length; i++)
			player.objButtons_SubWeapon[i] = Button(subWeapons[i].Substring(5) + "Button", canvas, player, subWeapons[i], false);
		player.objBooms = new GameObject[3];
		// Three bombs, two aggros and two turrets are made up front, all inactive.
		for (int i = 0; i < 3; i++) player.objBooms[i] = Bomb("Bomb" + (i + 1), cam);
		player.objAggros = new GameObject[2];
		for (int i = 0; i < 2; i++) player.objAggros[i] = Aggro("Aggro" + (i + 1));
		player.objTurrets = new GameObject[2];
		for (int i = 0; i < 2; i++) player.objTurrets[i] = Turret("Turret" + (i + 1));

		View_Game view = Add<View_Game>("View_Game", canvas);
		game.view = view;
		view.objPlayer = model.gameObject;
		view.textCoin = Label("Coin", canvas);
		view.textDay = Label("Day", canvas);
		view.textStage = Label("Stage", canvas);
		view.textEnermy = Label("Zombie", canvas);
		view.imageStageItems = new Image[5];
		for (int i = 0; i < 5; i++) view.imageStageItems[i] = Add<Image>("StageItem" + (i + 1), canvas);
		Button("MenuButton", canvas, game, "ClickMenu");

		// The upgrade menu is hidden by a group at alpha 0 that does not block raycasts, so
		// Commands.Show leaves its texts out until the alpha rises.
		view.cavasGroupMenu = Add<CanvasGroup>("UpgradeMenu", canvas);
		view.cavasGroupMenu.alpha = 0;
		view.cavasGroupMenu.blocksRaycasts = false;
		Transform menu = view.cavasGroupMenu.transform;
		view.textUpgradeCoin = Label("UpgradeCoin", menu);
		view.textUpgradeDes01 = Label("HealthDes", menu);
		view.textUpgradeLv01 = Label("HealthLv", menu);
		view.textUpgradeCost01 = Label("HealthCost", menu);
		view.textUpgradeDes02 = Label("MagazineDes", menu);
		view.textUpgradeLv02 = Label("MagazineLv", menu);
		view.textUpgradeCost02 = Label("MagazineCost", menu);
		view.textUpgradeDes03 = Label("DamageDes", menu);
		view.textUpgradeLv03 = Label("DamageLv", menu);
		view.textUpgradeCost03 = Label("DamageCost", menu);
		view.textUpgradeDes05 = Label("ArmorDes", menu);
		view.textUpgradeLv05 = Label("ArmorLv", menu);
		view.textUpgradeCost05 = Label("ArmorCost", menu);
		view.textFullMagazine = Label("FullMagazineCost", menu);
		Button("UpgradeHealth", menu, game, "UpgradeHealth");
		Button("UpgradeMagazine", menu, game, "UpgradeMagazine");
		Button("UpgradeDamage", menu, game, "UpgradeDamage");
		Button("UpgradeArmor", menu, game, "UpgradeArmor");
		Button("FullMagazine", menu, game, "ClickFullMagazine");
		Button("NextDay", menu, game, "NextStage");
		Button("Ranking", menu, game, "ClickRanking");
		Button("RemoveAD", menu, game, "ClickRemoveAD");
		view.objRewardAd = Button("RewardAd", menu, game, "ClickRewardAD", false);
		view.textRewardAdMoney = Label("RewardAdMoney", view.objRewardAd.transform);

		// The day intro also starts at alpha 0, so its two texts are not listed by Show at first.
		view.cavasGroupIntro = Add<CanvasGroup>("DayIntro", canvas);
		view.cavasGroupIntro.alpha = 0;
		view.textDayIntro = Label("DayIntroText", view.cavasGroupIntro.transform);
		view.textStageIntro = Label("StageIntroText", view.cavasGroupIntro.transform);

		// The menu and dead popups start inactive, so their buttons cannot be tapped until a
		// script activates them.
		game.objMenuPopup = Go("MenuPopup", canvas, 0, 0, false);
		Button("CloseMenu", game.objMenuPopup.transform, game, "ClickCloseMenu");
		view.objSoundOn = Button("SoundOn", game.objMenuPopup.transform, game, "ClickSoundOn");
		view.objSoundOff = Button("SoundOff", game.objMenuPopup.transform, game, "ClickSoundOff");
		Button("Exit", game.objMenuPopup.transform, game, "ClickExit");

		player.objDead = Go("DeadPopup", canvas, 0, 0, false);
		view.textDeadRecord = Label("DeadRecord", player.objDead.transform);
		Button("Restart", player.objDead.transform, game, "RestartGame");
		Button("ExitToTitle", player.objDead.transform, game, "ClickExit");

		View_CarMove carMove = Add<View_CarMove>("CarMove");
		view.scriptCarMove = carMove;
		// The car starts inactive with an engine sound and a CarBody animator child; CarTarget
		// holds the Arrow and Goal markers.
		carMove.objCar = Go("Car", carMove.transform, 0, 0, false);
		Sound(carMove.objCar, "car_engine");
		Add<Animator>("CarBody", carMove.objCar.transform);
		carMove.objTarget = Go("CarTarget", carMove.transform);
		Go("Arrow", carMove.objTarget.transform);
		Go("Goal", carMove.objTarget.transform);

		Manager_Map maps = Add<Manager_Map>("Manager_Map");
		game.mgrMap = maps;
		maps.objMaps = new GameObject[6];
		// Six maps, all inactive, with Map1, the second, set as current.
		for (int i = 0; i < 6; i++) maps.objMaps[i] = Map("Map" + i, maps.transform);
		maps.objCurrentMap = maps.objMaps[1];

		Manager_Enermy enemies = Add<Manager_Enermy>("Manager_Enermy");
		game.mgrEnermy = enemies;
		enemies.barrels = new BarrelObject[5];
		float[] barrelX = { -7, -4, 4, 7, 9 }, barrelY = { -1.5f, -3f, -1.2f, -2.8f, -2f };
		// Barrel i takes barrelX[i] and barrelY[i], so Barrel3 starts at (4, -1.2); all start
		// inactive and share the shake camera.
		for (int i = 0; i < 5; i++) enemies.barrels[i] = Barrel("Barrel" + (i + 1), barrelX[i], barrelY[i], cam);

		Manager_MemoryPooling pools = Add<Manager_MemoryPooling>("Manager_MemoryPooling");
		pools.prefabBullet = BulletPrefab();
		pools.prefabBulletTurret = Engine.Prefab(Box(Add<BulletObject_Turret>("BulletTurret").gameObject, 0.3f, 0.15f).gameObject);
		pools.prefabBulletTurret.tag = "BulletTurret";
		pools.prefabBloodEffect = BloodPrefab();
		// Each ID makes the enemy prefab at the same index, and countEnermyType follows the array
		// length.
		int[] monsterIds = { 11, 12, 13, 14, 21, 22, 23, 31, 32, 41 };
		pools.countEnermyType = monsterIds.Length;
		pools.prefabEnermys = new GameObject[monsterIds.Length];
		for (int i = 0; i < monsterIds.Length; i++) pools.prefabEnermys[i] = EnemyPrefab(monsterIds[i]);
	}

	/// <summary>The player: its first two children are the Spine body (with the animator and its clip events) and the state bar.</summary>
	static Model_Player BuildPlayer()
	{
		Model_Player model = Add<Model_Player>("Player", null, 0, -2);
		model.tag = "Player";
		Sound(model.gameObject);
		SkeletonAnimator body = Add<SkeletonAnimator>("Spine", model.transform);
		body.gameObject.AddComponent<MeshRenderer>();
		// The body gets a data asset with one atlas asset and starts on the Gun01 skin; playerData
		// and playerMat are the same component.
		body.skeletonDataAsset = new SkeletonDataAsset { atlasAssets = new[] { new AtlasAsset() } };
		body.initialSkinName = "Gun01";
		model.playerData = body;
		model.playerMat = body;
		model.animator = body.gameObject.AddComponent<Animator>();
		// The clip events are added to the body's animator, which sits on the Spine child with
		// PlayerAnimFrameControl, not on the player root.
		model.animator.AddClip("Roll", 0.6f, At(0.05f, "JumpStart"), At(0.45f, "JumpEnd"), At(0.6f, "JumpAnimationEnd"));
		model.animator.AddClip("Run", 0.5f, At(0.1f, "Working_01"), At(0.35f, "Working_02"));
		body.gameObject.AddComponent<PlayerAnimFrameControl>();
		// The state bar floats 2.2 above the player; Hp_Mini and Armor_Mini must stay its first
		// two children.
		model.objStateBar = Go("StateBar", model.transform, 0, 2.2f);
		Go("Hp_Mini", model.objStateBar.transform);
		Go("Armor_Mini", model.objStateBar.transform);
		model.rendererWeaponDelayBarBG = Add<SpriteRenderer>("DelayBarBG", model.objStateBar.transform);
		model.rendererWeaponDelayBar = Add<SpriteRenderer>("DelayBar", model.objStateBar.transform);
		// The fire position is 0.5 to the side and 0.9 up from the player, and FireImpact hangs
		// under it inactive.
		model.firePosition = Go("FirePosition", model.transform, 0.5f, 0.9f).transform;
		model.fireImpact = Go("FireImpact", model.firePosition, 0, 0, false);
		model.audioSourceMove = Sound(Go("MoveSound", model.transform));
		model.audioSourceGun = Sound(Go("GunSound", model.transform));
		// Placeholders runs last, so the renderers and sources assigned above are kept and only
		// empty sprite and sound fields are filled.
		return Placeholders(model);
	}

	static GameObject Bomb(string name, ShakeCamera cam)
	{
		BombObject bomb = Add<BombObject>(name, null, 0, 0, false);
		Sound(bomb.gameObject, "bomb_explosion");
		bomb.scriptCam = cam;
		bomb.spriteBomb01 = Add<SpriteRenderer>("Bomb", bomb.transform);
		bomb.spriteBomb02 = Add<SpriteRenderer>("BombRed", bomb.transform);
		bomb.objExplosion = Explosion(bomb.transform, 4f, 3f);
		return bomb.gameObject;
	}

	static GameObject Explosion(Transform parent, float width, float height)
	{
		// Tagged Explosion with a trigger raised 0.5, but both the object and its collider start
		// off.
		GameObject explosion = Go("Explosion", parent, 0, 0, false);
		explosion.tag = "Explosion";
		Box(explosion, width, height, 0.5f).enabled = false;
		return explosion;
	}

	static GameObject Aggro(string name)
	{
		AggroObject aggro = Add<AggroObject>(name, null, 0, 0, false);
		aggro.tag = "Aggro";
		Sound(aggro.gameObject, "aggro_explosion");
		// The aggro root and its explosion each get an 8 by 4 trigger; the explosion is tagged
		// AggroCancel, apart from the root's Aggro tag.
		Box(aggro.gameObject, 8f, 4f);
		aggro.spriteAggro01 = Add<SpriteRenderer>("Aggro", aggro.transform);
		aggro.spriteAggro02 = Add<SpriteRenderer>("AggroRed", aggro.transform);
		aggro.objExplosion = Go("Explosion", aggro.transform, 0, 0, false);
		aggro.spriteExplosion = aggro.objExplosion.AddComponent<SpriteRenderer>();
		aggro.objExplosion.tag = "AggroCancel";
		Box(aggro.objExplosion, 8f, 4f);
		return aggro.gameObject;
	}

	static GameObject Turret(string name)
	{
		TurretObject turret = Placeholders(Add<TurretObject>(name, null, 0, 0, false));
		Sound(turret.gameObject);
		turret.spineAnim = Spine("Spine", turret.transform, false);
		turret.objExplosion = Go("Explosion", turret.transform, 0, 0, false);
		turret.spriteExplosion = turret.objExplosion.AddComponent<SpriteRenderer>();
		turret.transformPos = Go("Muzzle", turret.transform, 0.6f, 0.9f).transform;
		return turret.gameObject;
	}

	static GameObject Map(string name, Transform parent)
	{
		Controller_Map map = Add<Controller_Map>(name, parent, 0, 0, false);
		map.objRain = Go("Rain", map.transform, 0, 0, false);
		Controller_Fog fog = Add<Controller_Fog>("Fog", map.transform, 0, 0, false);
		map.objFog = fog.gameObject;
		// The three fog layers sit 13 apart, at x -13, 0 and 13.
		fog.objFog01 = Go("Fog01", fog.transform, -13);
		fog.objFog02 = Go("Fog02", fog.transform, 0);
		fog.objFog03 = Go("Fog03", fog.transform, 13);
		LayerInteractiveSiign sign = Add<LayerInteractiveSiign>("Sign", map.transform, 5, 2);
		sign.gameObject.AddComponent<SpriteRenderer>();
		sign.sparkBolt = Go("Spark", sign.transform, 0, 0, false);
		return map.gameObject;
	}

	static BarrelObject Barrel(string name, float x, float y, ShakeCamera cam)
	{
		BarrelObject barrel = Add<BarrelObject>(name, null, x, y, false);
		Sound(barrel.gameObject, "barrel_explosion");
		Box(barrel.gameObject, 0.6f, 0.9f, 0.45f);
		barrel.scriptCam = cam;
		barrel.spriteBarrel = Add<SpriteRenderer>("Sprite", barrel.transform);
		barrel.objExplosion = Explosion(barrel.transform, 4f, 3f);
		return barrel;
	}

	static GameObject BulletPrefab()
	{
		BulletObject bullet = Add<BulletObject>("Bullet");
		bullet.tag = "Bullet";
		Box(bullet.gameObject, 0.5f, 0.15f);
		string[] kinds = { "Pistol", "Rifle", "Shotgun", "Sniper" };
		bullet.objBulletType = new GameObject[kinds.Length];
		// Kinds are inactive children in the order Pistol, Rifle, Shotgun, Sniper, so index 0 is
		// Pistol.
		for (int i = 0; i < kinds.Length; i++) bullet.objBulletType[i] = Go(kinds[i], bullet.transform, 0, 0, false);
		return Engine.Prefab(bullet.gameObject);
	}

	/// <summary>Blood on a hit: a particle burst and a Spine splash, both back to the pool after 3 s.</summary>
	static GameObject BloodPrefab()
	{
		BloodEffect blood = Add<BloodEffect>("Blood");
		blood.particleSystem01 = Add<ParticleSystem>("Particle01", blood.transform);
		blood.particle01 = blood.particleSystem01.gameObject.AddComponent<ParticleSystemRenderer>();
		blood.particleSystem02 = Add<ParticleSystem>("Particle02", blood.transform);
		blood.particle02 = blood.particleSystem02.gameObject.AddComponent<ParticleSystemRenderer>();
		blood.gameObject.AddComponent<BloodEffect_Spine>().spineAnimBlood = Spine("Splash", blood.transform);
		return Engine.Prefab(blood.gameObject);
	}

	/// <summary>
	/// An enemy: body, head and slow zones on layer Enemies, a trigger on the root for explosions
	/// and decoys, a health bar, damage text and its money and reward drops.
	/// </summary>
	static GameObject EnemyPrefab(int monsterID)
	{
		// Monster 11 gives Zombie11 with prefix Z_11_; the fields set after Placeholders are not
		// sprite or sound fields, so it leaves them alone.
		Model_Enermy enemy = Placeholders(Add<Model_Enermy>("Zombie" + monsterID));
		Sound(enemy.gameObject);
		// The root trigger, 1.2 by 1.8 raised 0.9, spans from the pivot to 1.8 above it.
		Box(enemy.gameObject, 1.2f, 1.8f, 0.9f);
		enemy.monsterID = monsterID;
		enemy.strEnermyPrefixName = "Z_" + monsterID + "_";
		enemy.spineAnim = Spine("Spine", enemy.transform);
		enemy.healthBar = Go("HealthBar", enemy.transform, 0, 2.2f);
		enemy.healthBar.transform.localScale = new Vector3(0.06f, 0.01f, 1);
		enemy.healthBarImage = Go("Fill", enemy.healthBar.transform);
		enemy.deathEffect = Go("DeathEffect", enemy.transform, 0, 1.5f, false);
		enemy.particles_Head = new[] { Add<ParticleSystemRenderer>("HeadParticle1", enemy.deathEffect.transform), Add<ParticleSystemRenderer>("HeadParticle2", enemy.deathEffect.transform) };
		enemy.hitEffectPosition = Go("HitPosition", enemy.transform, 0, 1).transform;
		enemy.textDmg = Label("Value", Go("DmgText", enemy.transform, 0, 1, false).transform);
		enemy.imgHitState = Add<Image>("HitState", enemy.transform, 0, 1.8f, false);
		// The zones stack up the body: leg from 0.05 to 0.55, body from 0.55 to 1.25 and head from
		// 1.3 to 1.7 above the pivot.
		enemy.colliderBody = Zone<EnermyBodyZone>("Body", enemy, 1.2f, 0.7f, 0.9f);
		enemy.colliderHead = Zone<EnermyHeadShotZone>("Head", enemy, 1f, 0.4f, 1.5f);
		enemy.colliderLeg = Zone<EnermySlowZone>("Leg", enemy, 1.2f, 0.5f, 0.3f);
		enemy.audioSourceEffect = Sound(Go("EffectSound", enemy.transform));
		// Both drops are children of the enemy and point back to it through target; each has a
		// trigger that starts disabled.
		enemy.moneyItem = Drop("Money", enemy);
		enemy.rewardItem = Drop("Reward", enemy);
		return Engine.Prefab(enemy.gameObject);
	}

	static Collider2D Zone<T>(string name, Model_Enermy enemy, float width, float height, float offsetY) where T : Component
	{
		GameObject zone = Go(name, enemy.transform);
		// Each zone goes on the Enemies layer and gets its enemy by reflection through a public
		// field named modelEnermy, so every zone script needs that exact field.
		zone.layer = LayerMask.NameToLayer("Enemies");
		T script = zone.AddComponent<T>();
		script.GetType().GetField("modelEnermy").SetValue(script, enemy);
		return Box(zone, width, height, offsetY);
	}

	static Model_Item Drop(string name, Model_Enermy enemy)
	{
		Model_Item item = Placeholders(Add<Model_Item>(name, enemy.transform));
		item.target = enemy.gameObject;
		item.textureItem = Add<SpriteRenderer>("Icon", item.transform);
		item.textItem = Label("Label", item.transform);
		Box(item.gameObject, 0.4f, 0.4f).enabled = false;
		return item;
	}
}
