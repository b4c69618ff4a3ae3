// The start's scenes, Unity's part: each builder makes the objects of one scene with the names, tags and
// links that the scripts look for. Art is blank placeholders: named sprites, sized textures, named clips.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Host.Start and level loading look these numbers up. Levels 3 and 4 share one builder that
	/// varies its layout by the number passed.
	/// </summary>
	public static void Register()
	{
		Host.Register(0, Intro);
		Host.Register(1, Menu);
		Host.Register(2, Map);
		Host.Register(3, () => Stage(3));
		Host.Register(4, () => Stage(4));
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; z starts at
	/// 0.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y);
		return o;
	}

	/// <summary>
	/// shown false only disables the renderer and leaves the object active. Hidden deactivates the
	/// object and with it everything below it.
	/// </summary>
	static GameObject Art(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", bool shown = true)
	{
		var o = Make(name, x, y, parent, tag);
		var r = o.AddComponent<SpriteRenderer>();
		r.sprite = new Sprite(name);
		r.enabled = shown;
		return o;
	}

	static GameObject Hidden(GameObject o)
	{
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// Colliders are solid unless trigger is passed; Host.Contact chooses messages by this flag.
	/// </summary>
	static Collider2D Collider(GameObject o, bool trigger = false)
	{
		var c = o.AddComponent<Collider2D>();
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Host.Click sends mouse messages to the object, so the script added here on the same object
	/// receives them.
	/// </summary>
	static T Button<T>(string name, float x, float y, GameObject parent) where T : Component, new()
	{
		var o = Art(name, x, y, parent);
		Collider(o);
		return o.AddComponent<T>();
	}

	static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();

	/// <summary>
	/// Text sits one unit below its parent, and a plain Renderer on it decides whether it shows.
	/// </summary>
	static SpriteText Text(string name, GameObject parent, bool shown)
	{
		var o = Make(name, 0, -1, parent);
		o.AddComponent<Renderer>().enabled = shown;
		return o.AddComponent<SpriteText>();
	}

	static GameObject Camera()
	{
		// z is set after Make, which always writes z as 0.
		var o = Make("camera", tag: "MainCamera");
		o.transform.localPosition.z = -10;
		o.AddComponent<Camera>().orthographicSize = 3.3f;
		return o;
	}

	/// <summary>
	/// Each call makes new textures, sized 512x256 and 1024x256, so the two popups do not share
	/// them.
	/// </summary>
	static Texture[] Minimaps() => new[] { new Texture("minimap0", 512, 256), new Texture("minimap1", 1024, 256) };

	/// <summary>
	/// Builds three hidden objects name1 to name3 at x = i - 2, e.g. star1 at (-1, 0.5), star3 at
	/// (1, 0.5).
	/// </summary>
	static GameObject[] Stars(string name, GameObject parent) => new[] { 1, 2, 3 }.Select(i => Hidden(Art(name + i, i - 2, 0.5f, parent))).ToArray();

	static void Intro()
	{
		Camera();
		var logo = Art("cafeLogo", 0, 2.444103f);
		Make("intro").AddComponent<intro>().cafeLogo = logo;
		// The music object is tagged MusicManager and carries the clip "theme" plus a
		// DontDestroyOnLoad component.
		var music = Make("MusicManager", tag: "MusicManager");
		music.AddComponent<MusicManager>();
		music.AddComponent<AudioSource>().clip = new AudioClip("theme");
		music.AddComponent<DontDestroyOnLoad>();
	}

	static void Menu()
	{
		Camera();
		var menu = Make("menu");
		var mainMenu = menu.AddComponent<MainMenu>();
		Art("logo", 3.433807f, 2.444103f, menu);
		Button<BtnPlayMainMenu>("play", 0, -1, menu).sound = new AudioClip("click");
		Button<LikeUs>("likeUs", 4, -2.5f, menu);
		var bat = Art("menuBat", -3, 1, menu).AddComponent<MenuBat>();
		bat.sprite = bat.GetComponent<SpriteRenderer>();
		bat.textures = Sprites("bat0", "bat1");
		Art("rotate", -4, 2, menu).AddComponent<rotate>();
		Art("background", 0, 0, menu).AddComponent<MoveTextureOffset>();
		// The slots group sits at x 12.5 and is handed to MainMenu.slots.
		var slots = Make("slots", 12.5f);
		mainMenu.slots = slots;
		var back = Button<BtnPlayMainMenu>("back", -5, 2.5f, slots);
		back.isBackBtn = true;
		back.MainMenuScript = mainMenu;
		// Slots go at x = (i - 2) * 3.5, that is -3.5, 0 and 3.5. Each starts with its empty part
		// active and its occupied part and erase button hidden.
		for (int i = 1; i <= 3; i++)
		{
			var slot = Make("slot" + i, (i - 2) * 3.5f, 0, slots).AddComponent<SaveSlot>();
			slot.slotId = i;
			slot.slotEmpty = Make("slot" + i + "Empty", 0, 0, slot.gameObject);
			slot.slotOccupied = Hidden(Make("slot" + i + "Occupied", 0, 0, slot.gameObject));
			var newGame = Button<SlotBtn>("newGame" + i, 0, 0, slot.slotEmpty);
			newGame.SaveSlotScript = slot;
			newGame.sound = new AudioClip("click");
			Button<BtnPlaySlot>("playSlot" + i, 0, 0, slot.slotOccupied).SaveSlotScript = slot;
			var erase = Button<SlotBtn>("erase" + i, 1, 1, slot.gameObject);
			erase.isErase = true;
			erase.SaveSlotScript = slot;
			slot.btnErase = Hidden(erase.gameObject);
		}
	}

	static void Map()
	{
		Camera();
		var panel = Make("swipe");
		var swipe = panel.AddComponent<Swipe>();
		swipe.xMin = -6;
		var mapObject = Make("map", 0, 0, panel);
		var mapScript = mapObject.AddComponent<map>();
		mapScript.swipe = swipe;
		mapScript.nextStages = new NextStages[0];
		// Two stage markers are made, at (0, 0) and (3, 0.5).
		mapScript.stages = new[] { 0, 1 }.Select(i => Art("stage" + i, i * 3, i * 0.5f, mapObject)).ToArray();
		for (int i = 0; i < 2; i++)
		{
			// Both buttons are named BtnStage. While stage1 is hidden, Find("BtnStage") returns
			// stage0's button, and the path "stage1/BtnStage" reaches the other. loadLevel gives 3
			// and 4.
			var btn = Button<BtnStage>("BtnStage", 0, 0, mapScript.stages[i]);
			btn.loadLevel = i + 3;
			btn.stars = Art("stars", 0, -0.4f, mapScript.stages[i]).GetComponent<SpriteRenderer>();
			btn.starsSprites = Sprites("stars0", "stars1", "stars2", "stars3");
		}
		Hidden(mapScript.stages[1]);
		mapScript.bat = Art("mapBat", 0, 0, mapObject);
		mapScript.batScript = mapScript.bat.AddComponent<MenuBat>();
		mapScript.batScript.sprite = mapScript.bat.GetComponent<SpriteRenderer>();
		mapScript.batScript.textures = Sprites("bat0", "bat1");
		Button<MenuBtn>("toMenu", -5, 2.5f, null);
		var quickPlay = Button<MenuBtn>("quickPlay", 5, 2.5f, null);
		quickPlay.loadLevel = 3;
		quickPlay.stars = Art("quickPlayStars", 0, -0.4f, quickPlay.gameObject).GetComponent<SpriteRenderer>();
		quickPlay.starsSprites = Sprites("stars0", "stars1", "stars2", "stars3");

		// The popup is hidden by zero scale rather than deactivation, so its objects stay active
		// and their scripts keep running.
		var info = Make("stageinfo", tag: "stageinfo");
		info.transform.localScale = Vector3.zero;
		var popup = info.AddComponent<StageInfoPopUp>();
		popup.minimapTextures = Minimaps();
		popup.minimapObj = Make("minimap", 0, 1, info);
		popup.minimapQuad = Art("minimapQuad", 0, 0, popup.minimapObj);
		popup.objs = Stars("infoStar", info);
		popup.record = Text("record", info, true);
		popup.yourBest = Text("yourBest", info, true);
		popup.loading = Art("loading", 0, -1.5f, info);
		Button<BtnCloseStageInfo>("closeInfo", 3, 2, info).StageInfoPopUpScript = popup;
		Button<BtnPlayStage>("playStage", 0, -2, info);

		// The treasures panel starts at y -7 with a vertical swipe that is switched off.
		var treasures = Make("treasures", 0, -7);
		var treasuresSwipe = treasures.AddComponent<Swipe>();
		treasuresSwipe.isY = true;
		treasuresSwipe.isActive = false;
		treasuresSwipe.xMin = -0.4095993f;
		treasuresSwipe.xMax = 3;
		var scroll = Make("treasuresScroll").AddComponent<TreasuresScroll>();
		scroll.SwipeScript = treasuresSwipe;
		var item = Make("galery1", 0, 0, treasures).AddComponent<GaleryItem>();
		item.id = 1;
		item.icon = Art("galery1Icon", 0, 0, item.gameObject, shown: false);
		var quit = Button<BtnBook>("quitTreasures", 4, 2, treasures);
		quit.isQuitTreasures = true;
		quit.TreasuresScrollScript = scroll;
		scroll.btnQuit = quit.gameObject;
		var book = Button<BtnBook>("btnBook", 5, -2.5f, null);
		book.TreasuresScrollScript = scroll;
		book.book = Art("bookIcon", 0, 0, book.gameObject);
	}

	/// <summary>
	/// Makes three pieces at x -0.1, 0 and 0.1. Host.Prefab then takes the group out of the scene,
	/// so it is neither moved, updated nor found, only copied.
	/// </summary>
	static GameObject Pieces(string name)
	{
		var o = Make(name);
		for (int i = 0; i < 3; i++)
		{
			var piece = Art("piece" + i, (i - 1) * 0.1f, 0.1f, o);
			piece.AddComponent<Rigidbody>();
			piece.AddComponent<ExplodePiece>();
		}
		return Host.Prefab(o);
	}

	/// <summary>
	/// Each thumb gets Up and Down sprites named after it; the right-hand one is built with inverse
	/// set.
	/// </summary>
	static GameObject Thumb(string name, float x, GameObject parent, bool inverse)
	{
		var o = Art(name, x, -2, parent);
		var tap = o.AddComponent<ThumbTap>();
		tap.spr = o.GetComponent<SpriteRenderer>();
		tap.sprites = Sprites(name + "Up", name + "Down");
		tap.inverse = inverse;
		return o;
	}

	static void Stage(int level)
	{
		var cam = Camera();
		var follow = cam.AddComponent<SmoothFollow2D>();
		// Only level 4 gets four X limits on each side; level 3 gets empty arrays.
		follow.limitXMins = level == 4 ? new[] { -4f, -4.5f, -5f, -5.5f } : new float[0];
		follow.limitXMaxs = level == 4 ? new[] { 4f, 4.5f, 5f, 5.5f } : new float[0];

		var batObject = Art("bat", tag: "Player");
		batObject.transform.localPosition.z = -0.5f;
		batObject.AddComponent<Rigidbody2D>();
		Collider(batObject);
		follow.target = batObject.transform;
		var b = batObject.AddComponent<bat>();
		b.sprite = batObject.GetComponent<SpriteRenderer>();
		b.textures = Sprites("bat0", "bat1", "batDead");
		b.texturesClosedEyes = Sprites("batClosed0", "batClosed1");
		b.vel = new Vector2(1.5f, 3);
		b.canCheckCollider = true;
		b.life = Art("life", -5, 2.5f, cam, shown: false).GetComponent<SpriteRenderer>();
		// Makes eight sprites, life0 to life7.
		b.lifeSprites = Sprites(Enumerable.Range(0, 8).Select(i => "life" + i).ToArray());
		b.restartTxt = Make("restartTxt", 0, 0, cam);
		b.restartTxt.AddComponent<Renderer>().enabled = false;
		b.restartTxt.AddComponent<TextMesh>();
		b.timerTxt = Text("timer", cam, false);
		b.flapAudio = new AudioClip("flap");
		b.dieAudio = new AudioClip("die");
		b.winAudio = new AudioClip("win");
		b.coinAudio = new AudioClip("coin");
		b.dropAudio = new[] { new AudioClip("drop0"), new AudioClip("drop1") };
		b.unlockAudio = new AudioClip("unlock");
		b.orbAudio = new AudioClip("treasure");
		b.swordAudio = new AudioClip("sword");
		b.popOrbAudio = new AudioClip("popOrb");
		b.orbCrashSound = new AudioClip("orbCrash");
		b.clockAudio = new AudioClip("clock");
		b.dropPieces = Pieces("dropPieces");
		b.orbPieces = Pieces("orbPieces");
		// The four shadows exist only on level 4.
		b.sombras = level == 4 ? new[] { Art("shadow0", 0, -2), Art("shadow1", 0, 2), Art("shadow2", -3, 0), Art("shadow3", 3, 0) } : new GameObject[0];

		// Three drops at x -1.5, 0 and 1.5, each with a trigger collider and tagged drop.
		for (int i = 0; i < 3; i++)
			Collider(Art("drop" + i, i * 1.5f - 1.5f, 1, null, "drop"), true);
		var finish = Art("finish", 4, 1, null, "finishStage");
		Collider(finish, true);
		finish.AddComponent<Heart>().shines = new[] { Art("shine0", -0.3f, 0, finish), Art("shine1", 0.3f, 0, finish) };
		var orb = Art("orb", 3, -1, null, "orb");
		orb.AddComponent<Orb>();
		// The orb's collider starts disabled. Host.Contact skips disabled colliders, so "enter bat
		// orb" reports no contact until something enables it.
		Collider(orb, true).enabled = false;
		var clock = Art("clock", -2, -1, null, "clock");
		clock.AddComponent<Clock>();
		Collider(clock, true);
		var total = Make("totalDrops", 5, 2.5f, cam, "totalDrops");
		total.AddComponent<TotalCoins>().dropTxt = Text("dropsTxt", total, true);

		var over = Make("gameover", 0, 0, cam, "gameover");
		var end = over.AddComponent<GameOverManager>();
		// The end screen starts inactive, and the stars, replay icons and buttons below it are
		// inactive with it.
		end.gameOverScreen = Hidden(Make("endScreen", 0, 0, over));
		end.objs = Stars("star", end.gameOverScreen);
		end.sounds = new[] { new AudioClip("star1"), new AudioClip("star2"), new AudioClip("star3") };
		end.orbReplay = Hidden(Art("orbReplay", -1, -1, end.gameOverScreen));
		end.clockReplay = Hidden(Art("clockReplay", 1, -1, end.gameOverScreen));
		Button<MenuBtn>("replay", -2, -2, end.gameOverScreen).isReplayBtn = true;
		var next = Button<MenuBtn>("next", 2, -2, end.gameOverScreen);
		next.isNextBtn = true;
		next.loadLevel = 2;
		Button<MenuBtn>("toMap", 0, -2, end.gameOverScreen).loadLevel = 2;
		Button<BtnStage>("nextStage", 3, -2, end.gameOverScreen).isNextBtn = true;
		end.quitBtn = Art("quit", -5, 2.5f, over);
		end.quitBtn.AddComponent<BtnGameOver>();
		end.thumb = new[] { Thumb("thumb0", -4, over, false), Thumb("thumb1", 4, over, true) };
		end.loading = Art("loading", -3, 2, over, shown: false);
		end.record = Text("record", over, false);
		end.yourBest = Text("yourBest", over, false);
		end.yourTime = Text("yourTime", over, false);

		var pause = Button<PauseBtn>("pause", -5.5f, 2.8f, cam);
		// The pause popup is hidden by zero scale, like the stage info popup, and is linked both
		// ways with the pause button.
		var pauseObject = Make("pausePopUp", 0, 0, cam);
		pauseObject.transform.localScale = Vector3.zero;
		var popup = pause.StageInfoPopUpScript = pauseObject.AddComponent<PausePopUp>();
		popup.pauseBtn = pause.gameObject;
		popup.minimapTextures = Minimaps();
		popup.minimapObj = Make("pauseMinimap", 0, 1, pauseObject);
		popup.minimapQuad = Art("pauseMinimapQuad", 0, 0, popup.minimapObj);
		popup.objs = Stars("pauseStar", pauseObject);
		popup.record = Text("pauseRecord", pauseObject, true);
		popup.yourBest = Text("pauseBest", pauseObject, true);
		popup.loading = Art("pauseLoading", 0, -1.5f, pauseObject);
		Button<BtnClosePausePopUp>("closePause", 3, 2, pauseObject).StageInfoPopUpScript = popup;

		Collider(Make("checkpoint", 2, 1, null, "checkpoint"), true);
		// Keys 1 and 2 sit at x -1 and 0; only key 1 opens the door.
		for (int id = 1; id <= 2; id++)
		{
			var key = Art("key" + id, id - 2, 2, null, "key");
			key.AddComponent<Key>().keyId = id;
			Collider(key, true);
		}
		var door = Art("door", 6, 0, null, "door");
		door.AddComponent<Door>().opensWithKeyId = 1;
		Collider(door);
		var book = Art("book", -4, 1, null, "book");
		book.AddComponent<Book>().treasureId = 1;
		Collider(book, true);
		Collider(Art("wall", -3, 0, null, "wall"));
		Collider(Art("ceiling", 0, 3, null, "wall"));
		// The stalker has both kinds of collider. Trigger messages pass it as its trigger collider
		// first, while OnCollisionEnter2D ignores triggers and uses the solid one.
		var stalker = Art("stalker", 5, 0, null, "enemy");
		stalker.AddComponent<EnemyStalker>();
		Collider(stalker, true);
		Collider(stalker);
		var vigilant = Art("vigilant", 0, -2, null, "enemy");
		vigilant.AddComponent<EnemyVigilant>();
		Collider(vigilant);
		var stalactite = Art("stalactite", 1, 2.5f);
		// Kinematic, so Host.Move applies no gravity to it until that flag changes.
		stalactite.AddComponent<Rigidbody2D>().isKinematic = true;
		Collider(stalactite, true);
		Collider(stalactite);
		var falling = stalactite.AddComponent<Stalactite>();
		falling.bluePieces = Pieces("bluePieces");
		falling.crackAudio = new AudioClip("crack");
		var boss = Art("boss", 8, 0, null, "boss");
		Collider(boss, true);
		Collider(boss);
		// The bone is built at the origin with a Rigidbody2D, handed to Boss as its prefab, then
		// taken out of the scene. Gravity therefore never moves it, and only copies of it take
		// part.
		var bone = Art("bone", tag: "enemy");
		Collider(bone);
		boss.AddComponent<Boss>().bonePrefab = bone.AddComponent<Rigidbody2D>();
		Host.Prefab(bone);
		// bossTrigger has no art, only a trigger collider with its tag.
		Collider(Make("bossTrigger", 7, 0, null, "bossTrigger"), true);
	}
}
