using System.Collections.Generic;
using UnityEngine;

// The game's scenes in build order, each built from the real classes as Unity loads a scene:
// objects named as the scripts find them, with the settings they read. Art is blank placeholders.
public static class Scenes {
	static GameObject roomPrefab, fade, dust, splat, rainDrop, arrow, poisonArrow, bomb, damageText, potion;
	static GameObject[] specials, commons, enemies;
	static string[] classes = { "Thief", "Archer", "Barbarian", "Witch" };

	public static void Load () {
		Engine.levels.Clear();
		Add("Title", Title);
		Add("Intro", Intro);
		Add("Controls", Controls);
		Add("Roguelike", Roguelike);
		Add("Death", Death);
		Engine.LoadNow("Title");
	}
	static void Add (string name, System.Action build) { Engine.levels.Add(new KeyValuePair<string, System.Action>(name, build)); }

	static void Title () {
		Camera(null);
		Colors(new GameObject("Colors"));
		GUIText title = Text("Title", null, "SIX FLOORS DOWN", 0.5f, 0.8f, 60);
		Text("Shadow", title.transform, "", 0.003f, -0.003f, 60).gameObject.AddComponent<CopyText>();
		GameObject entries = new GameObject("Entries");
		Menu play = Entry("Play", entries.transform, 0.6f);
		play.t = title;
		play.f = entries;
		Entry("Story", entries.transform, 0.5f);
		Entry("Controls", entries.transform, 0.4f);
		Entry("Quit", entries.transform, 0.3f);
		new GameObject("FPS").AddComponent<FramesPerSecond>();
		Eye();
		FuckYou site = new GameObject("SiteLock").AddComponent<FuckYou>();
		site.deezNuts = new[] { "http://localhost/play/index.html" };
		site.poop = "game.unity3d";
		new GameObject("GarbageCollect").AddComponent<GarbageCollectManager>();
		GameObject back = Obj("Backdrop", null, 0, 0, 10);
		back.AddComponent<MeshRenderer>();
		back.AddComponent<OffsetScroll>().ySpeed = 0.1f;
		Torch(null, 0, 0, 5);
	}

	static void Intro () {
		Camera(null);
		MoveRotateScale scroll = Text("Story", null, "The old king sealed his dungeon six floors deep.\nOne of four went down to end what waits at the bottom.", 0.5f, 0, 30)
			.gameObject.AddComponent<MoveRotateScale>();
		scroll.intro = true;
		scroll.speed = 300;
	}

	static void Controls () {
		Camera(null);
		Text("ControlsText", null, "Mouse: look   WASD: move   Click: shoot\nF: use   Tab/Esc: pause   0: FPS", 0.5f, 0.6f, 30);
		Entry("Home", null, 0.2f);
	}

	static void Death () {
		Camera(null);
		GUIText msg = Text("DeathTitle", null, "", 0.5f, 0.7f, 50);
		msg.gameObject.AddComponent<DeathTitle>().deathMsg = new[] { "Struck down in the dark", "Felled from afar", "The master of the dungeon is dead. You won" };
		Menu home = Entry("Home", msg.transform, 0.3f);
		Entry("Retry", msg.transform, 0.4f).t = home.guiText;
	}

	static void Roguelike () {
		if (!roomPrefab) Prefabs();
		if (!GameObject.Find("_Game")) {
			Player();
			Game();
		}
		new GameObject("Level").AddComponent<RoomSpawner>().roomPrefab = roomPrefab;
		GUIText title = Text("FloorTitle", null, "", 0.5f, 0.6f, 50);
		AutoType type = title.gameObject.AddComponent<AutoType>();
		type.word = "Floor " + GameObject.Find("_Game").GetComponent<PlayerClass>().currentFloor;
		type.letterPause = 0.1f;
		type.fadeDelay = 1;
		type.fadeThing = fade;
		Text("Shadow", title.transform, "", 0.003f, -0.003f, 50).gameObject.AddComponent<CopyText>();
		Eye();
		new GameObject("Compass").AddComponent<Compass>().thing = GameObject.Find("_Player").transform;
	}

	static void Player () {
		GameObject player = new GameObject("_Player");
		player.tag = "Player";
		player.layer = 30;
		Box(player, 1, 2, 1);
		GameObject cam = Camera(player.transform);
		cam.AddComponent<vp_FPCamera>();
		GameObject weapon = Obj("WeaponCamera", cam.transform, 0, 0, 0);
		weapon.AddComponent<Camera>();
		weapon.AddComponent<Blur>();
		weapon.AddComponent<Bloom>();
		weapon.AddComponent<CameraMotionBlur>();
		weapon.AddComponent<NoiseEffect>();
		weapon.AddComponent<Vignetting>();
		weapon.AddComponent<PP_Pixelated>();
		// Far enough ahead that an arrow's backward sweep misses the player's own box.
		Obj("Bow", cam.transform, 0, 0, 1.7f).tag = "Dildo";
		Obj("Staff", cam.transform, 0, 0, 1.7f).tag = "Dildo2";
	}

	static void Game () {
		GameObject game = new GameObject("_Game");
		Colors(game);
		PlayerClass player = game.AddComponent<PlayerClass>();
		player.things = new[] { Stats(80, 4, 20, 0.15f), Stats(90, 5, 10, 0.1f), Stats(150, 8, 5, 0.05f), Stats(70, 6, 10, 0.05f) };
		player.itemChoices = specials;
		player.itemIndex = new bool[specials.Length];
		player.commonItems = commons;
		game.AddComponent<AudioSource>();
		GameObject prompt = Text("InteractText", game.transform, "Press F", 0.5f, 0.45f, 24).gameObject;
		prompt.SetActive(false);
		GameObject cross = Obj("Crosshair", game.transform, 0.5f, 0.5f, 0);
		cross.AddComponent<GUITexture>();
		GameObject quit = Text("QuitLabel", game.transform, "Quit to title? Y / N", 0.5f, 0.9f, 30).gameObject;
		quit.SetActive(false);
		Action action = game.AddComponent<Action>();
		action.interactText = prompt;
		action.crosshair = cross;
		game.AddComponent<MessageList>();
		Options options = game.AddComponent<Options>();
		options.toggleRect = new Rect(0, 0, 200, 30);
		options.labelRect = new Rect(0, 40, 200, 30);
		options.sliderRect = new Rect(0, 70, 200, 20);
		options.toggleRect2 = new Rect(0, 0, 300, 30);
		options.sliderRect4 = new Rect(0, 130, 200, 20);
		options.sliderRect2 = new Rect(0, 190, 200, 20);
		options.buttonRect = new Rect(0, 0, 120, 30);
		options.buttonRect2 = new Rect(0, 0, 120, 30);
		options.skin = new GUISkin();
		options.crosshair = cross.guiTexture;
		options.quitLabel = quit;
		options.interactText = prompt;
		options.weaponCamera = GameObject.Find("WeaponCamera");
		// FramesPerSecond renames its object, so it sits on a child of its own.
		Obj("FPS", game.transform, 0, 0, 0).AddComponent<FramesPerSecond>();
		GameObject menu = Obj("ClassMenu", game.transform, 0, 0, 0);
		GUIText bio = Text("ClassBio", menu.transform, "Choose a class: 1-4", 0.5f, 0.3f, 24);
		string[] bios = { "Quick hands and luck: more crits, more gold", "A steady bow", "Strong and hard to kill", "A staff of poison that slows" };
		for (int i = 0; i < 4; i++) {
			ChooseClass entry = Text(classes[i], menu.transform, (i + 1) + " " + classes[i], 0.2f + 0.2f * i, 0.5f, 30).gameObject.AddComponent<ChooseClass>();
			entry.thisClass = classes[i];
			entry.classBio = bio;
			entry.bio = bios[i];
		}
	}

	static void Prefabs () {
		fade = Asset("Fade");
		fade.AddComponent<Fade>();
		dust = Fader("Dust", 0.2f, 0.5f);
		splat = Fader("BlobSplat", 1, 2);
		rainDrop = Fader("RainDrop", 0.1f, 0.3f);
		arrow = Arrow("Arrow", false);
		poisonArrow = Arrow("PoisonArrow", true);
		bomb = Asset("Bomb");
		bomb.AddComponent<Bomb>();
		bomb.AddComponent<Rigidbody>();
		bomb.AddComponent<SpriteRenderer>();
		Box(bomb, 0.5f, 0.5f, 0.5f);
		GameObject blast = Obj("Blast", bomb.transform, 0, 0, 0);
		blast.AddComponent<ParticleSystem>();
		blast.AddComponent<AudioSource>();
		damageText = Asset("DamageText");
		damageText.AddComponent<Rigidbody>();
		Obj("Text", damageText.transform, 0, 0, 0).AddComponent<TextMesh>();
		GameObject gold = Pickup("Gold");
		potion = Pickup("HealthPotion");
		potion.GetComponent<Items>().randomPotion = true;
		commons = new[] { gold, potion, Pickup("ManaPotion") };
		string[] powers = { "Eyes", "Berzerk", "Leech", "Splash", "Bonus", "Cloak" };
		specials = new GameObject[powers.Length];
		for (int i = 0; i < powers.Length; i++) specials[i] = Pickup(powers[i]);
		enemies = new[] { Enemy("Skeleton", 10, 0), Enemy("Archer", 8, 1), Enemy("Blob", 5, 2), Enemy("Bomber", 8, 3), Enemy("King", 100, 4) };
		roomPrefab = Room();
	}

	static GameObject Room () {
		GameObject room = Asset("Room");
		RoomGame game = room.AddComponent<RoomGame>();
		room.AddComponent<MakeDisabler>();
		Box(Obj("Floor", room.transform, 0, -0.5f, 0), 30, 1, 30);
		GameObject[] blockers = new GameObject[4];
		Vector3[] sides = { Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
		for (int i = 0; i < 4; i++) {
			Vector3 at = sides[i] * 15 + Vector3.up * 2, size = sides[i].x != 0 ? new Vector3(1, 4, 6) : new Vector3(6, 4, 1);
			blockers[i] = Obj("Blocker" + i, room.transform, at.x, at.y, at.z);
			Box(blockers[i], sides[i].x != 0 ? 1 : 30, 4, sides[i].x != 0 ? 30 : 1);
			GameObject gate = Obj("Gate" + i, room.transform, at.x, at.y, at.z);
			Box(gate, size.x, size.y, size.z);
			gate.AddComponent<Rigidbody>().useGravity = false;
			gate.AddComponent<AudioSource>();
			MoveRotateScale mover = gate.AddComponent<MoveRotateScale>();
			mover.canMove = true;
			mover.toPos = at + Vector3.up * 5;
			gate.AddComponent<GateDoor>().conDoor = blockers[i];
		}
		game.doorWest = blockers[0];
		game.doorEast = blockers[1];
		game.doorNorth = blockers[2];
		game.doorSouth = blockers[3];
		EnemySpawner spawner = Obj("EnemySpawner", room.transform, 0, 0, 0).AddComponent<EnemySpawner>();
		spawner.minCount = 1;
		spawner.maxCount = 2;
		spawner.roomSize = 8;
		int[][] floors = { new[] { 0 }, new[] { 0, 2 }, new[] { 0, 1, 2 }, new[] { 0, 1, 3 }, new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 }, new[] { 4 } };
		foreach (int[] floor in floors) spawner.enemies.Add(new EnemySpawner.FloorEnemies { enemy = System.Array.ConvertAll(floor, i => enemies[i]) });
		Chest(room.transform, true);
		// A chest with no trap, the one that can drop a special item.
		Chest(Obj("Alcove", room.transform, -5, 0, 5).transform, false);
		GameObject change = Obj("GoChange", room.transform, 0, 1, -8);
		change.tag = "Interact";
		change.AddComponent<SpriteRenderer>();
		Box(change, 0.3f, 0.3f, 0.3f);
		Items stairs = change.AddComponent<Items>();
		stairs.myName = "GoChange";
		stairs.deathTime = 0;
		FadeColorBounce bounce = change.AddComponent<FadeColorBounce>();
		bounce.colorBounce = true;
		bounce.mx = 1;
		GameObject hazard = Obj("Hazard", room.transform, -12, 1, 3);
		hazard.transform.rotation = Quaternion.Euler(0, 90, 0);
		hazard.AddComponent<AudioSource>();
		Hazards shooter = hazard.AddComponent<Hazards>();
		shooter.arrows = arrow;
		shooter.offset = Obj("Muzzle", hazard.transform, 0, 0, 0.6f).transform;
		shooter.checkParent = true;
		shooter.body = hazard;
		GameObject trap = Obj("Trap", room.transform, -5, 0.25f, -5);
		trap.AddComponent<ParticleSystem>();
		trap.AddComponent<AudioSource>();
		GameObject spike = Obj("Spike", trap.transform, 0, 0, 0);
		spike.AddComponent<SpriteRenderer>();
		spike.AddComponent<Rigidbody>().useGravity = false;
		Box(spike, 0.5f, 0.5f, 0.5f);
		Items spikes = spike.AddComponent<Items>();
		spikes.myName = "Spike";
		spikes.isTrap = true;
		spikes.target = "Player";
		spikes.targetLayer = 30;
		spikes.power = 5;
		spikes.deathTime = 0;
		Torch(room.transform, 14, 3, 14).AddComponent<DisableByDistance>();
		GameObject cloud = Obj("RainCloud", room.transform, 0, 10, 0);
		cloud.transform.rotation = Quaternion.Euler(90, 0, 0);
		cloud.AddComponent<MakeRain>().rain = rainDrop;
		Box(Obj("RainPlane", room.transform, 0, 0.05f, 0), 6, 0.1f, 6);
		return room;
	}

	static void Chest (Transform parent, bool trap) {
		GameObject chest = Obj("Chest", parent, trap ? 5 : 0, 0.5f, trap ? 5 : 0);
		chest.tag = "Interact";
		chest.AddComponent<SpriteRenderer>();
		chest.AddComponent<AudioSource>();
		Box(chest, 1, 1, 1);
		ItemBox box = chest.AddComponent<ItemBox>();
		box.open = new Sprite { name = "ChestOpen" };
		box.offset = Obj("Offset", chest.transform, 0, 0.5f, -1.2f).transform;
		box.checkParent = true;
		box.trapChest = trap;
		box.bomb = bomb;
	}

	// An enemy as Enemy expects it: the body walks, its Looker faces the camera and bobs, and the
	// sprite (moved under Head on waking) takes the hits.
	static GameObject Enemy (string name, float health, int kind) {
		GameObject body = Asset(name);
		body.transform.position = Vector3.up;
		body.AddComponent<NavMeshAgent>();
		body.AddComponent<AudioSource>();
		GameObject looker = Obj("Looker", body.transform, 0, 0, 0);
		looker.AddComponent<LookAtCamera>();
		looker.AddComponent<Headbobber>();
		GameObject head = Obj("Head", looker.transform, 0, 0, 0);
		head.AddComponent<AudioSource>();
		GameObject sprite = Obj("Sprite", looker.transform, 0, 0, 0);
		sprite.tag = "Enemy";
		sprite.layer = 25;
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<AudioSource>();
		sprite.AddComponent<Rigidbody>().useGravity = false;
		// Clear of the ground as it bobs, so a sideways sweep passes over the RainPlane on the floor.
		Box(sprite, 0.2f, 1.5f, 0.2f);
		sprite.AddComponent<DistanceDestruct>().mainBody = body;
		GameObject bar = Obj("HpBar", sprite.transform, 0, 1.3f, 0);
		bar.AddComponent<MeshRenderer>().enabled = false;
		Enemy enemy = sprite.AddComponent<Enemy>();
		enemy.hpbar = bar.AddComponent<TextMesh>();
		enemy.enemyName = name;
		enemy.health = health;
		enemy.body = body;
		enemy.head = head;
		enemy.dmgTxt = damageText;
		enemy.blobber = splat;
		enemy.potion = potion;
		enemy.meleeRange = 3;
		enemy.blob = kind == 2;
		enemy.isMelee = kind != 1 && kind != 3;
		enemy.bomber = kind == 3;
		enemy.projectile = kind == 3 ? bomb : arrow;
		enemy.isBoss = kind == 4;
		enemy.canPoison = kind != 4;
		return body;
	}

	static GameObject Pickup (string name) {
		GameObject g = Asset(name);
		g.tag = "Interact";
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<AudioSource>();
		g.AddComponent<HitSound>().randAudio = Clips(name, 2);
		Box(g, 0.5f, 0.5f, 0.5f);
		Items item = g.AddComponent<Items>();
		item.myName = name;
		item.target = "Player";
		if (name.EndsWith("Potion")) {
			item.isPotion = true;
			item.power = 5;
			item.snd = Clips(name, 4);
			item.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		}
		return g;
	}

	static GameObject Arrow (string name, bool poison) {
		GameObject g = Asset(name);
		ArrowBeam beam = g.AddComponent<ArrowBeam>();
		beam.fire = poison;
		beam.m_DustPrefab = dust;
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.mass = 0.1f;
		body.useGravity = poison;
		Box(g, 0.2f, 0.2f, 0.2f);
		g.AddComponent<TrailRenderer>().enabled = false;
		return g;
	}

	static GameObject Fader (string name, float fadeDelay, float destructDelay) {
		GameObject g = Asset(name);
		g.AddComponent<MeshRenderer>();
		DestructFade fader = g.AddComponent<DestructFade>();
		fader.fadeDelay = fadeDelay;
		fader.destructDelay = destructDelay;
		return g;
	}

	static GameObject Torch (Transform parent, float x, float y, float z) {
		GameObject torch = Obj("Torch", parent, x, y, z);
		torch.AddComponent<MeshRenderer>();
		torch.AddComponent<CycleImages>().frames = new[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
		torch.AddComponent<Animation>().states = new[] { new AnimationState() };
		torch.AddComponent<ChangeAnimSpeed>();
		return torch;
	}

	static void Eye () {
		EyeCloseOpen eye = new GameObject("EyeOpen").AddComponent<EyeCloseOpen>();
		eye.open = true;
		eye.delayTime = 0.5f;
		eye.face = new Texture2D { name = "black" };
	}

	static GameObject Camera (Transform parent) {
		GameObject cam = Obj("Main Camera", parent, 0, 0.6f, 0);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static void Colors (GameObject g) {
		MyColors c = g.AddComponent<MyColors>();
		c._myRed = new Color(0.9f, 0.2f, 0.2f);
		c._myBlue = new Color(0.3f, 0.5f, 1);
		c._myGreen = new Color(0.3f, 0.9f, 0.3f);
		c._myYellow = new Color(1, 0.85f, 0.2f);
		c._myBrown = new Color(0.5f, 0.3f, 0.1f);
		c._myOrange = new Color(1, 0.55f, 0.1f);
		c._myWhite = Color.white;
		c._myBlack = Color.black;
		c._myGrey = Color.grey;
		c._myClear = Color.clear;
	}

	static Menu Entry (string name, Transform parent, float y) {
		Menu menu = Text(name, parent, name, 0.15f, y, 40).gameObject.AddComponent<Menu>();
		menu.c = new[] { new Color(1, 0.85f, 0.2f), Color.white };
		menu.fSize = new[] { 40, 48 };
		return menu;
	}

	static PlayerClass.ClassStats Stats (float maxHP, float strength, float luck, float critChance) {
		return new PlayerClass.ClassStats { maxHP = maxHP, strength = strength, luck = luck, critChance = critChance };
	}

	static AudioClip[] Clips (string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
		return clips;
	}

	static GameObject Asset (string name) { return Engine.Asset(new GameObject(name)); }

	static GameObject Obj (string name, Transform parent, float x, float y, float z) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GUIText Text (string name, Transform parent, string text, float x, float y, int size) {
		GUIText t = Obj(name, parent, x, y, 0).AddComponent<GUIText>();
		t.text = text;
		t.fontSize = size;
		return t;
	}

	static void Box (GameObject g, float x, float y, float z) { g.AddComponent<BoxCollider>().size = new Vector3(x, y, z); }

	// Stands in for the UFPS controller: the player walks up to distance in front of the point and looks at it.
	public static void Walk (Vector3 target, float distance) {
		Transform player = GameObject.Find("_Player").transform;
		Vector3 d = target - player.position;
		d.y = 0;
		if (d.sqrMagnitude < 1e-6f) d = player.forward;
		player.position = new Vector3(target.x, player.position.y, target.z) - d.normalized * distance;
		player.rotation = Quaternion.LookRotation(d);
		UnityEngine.Camera.main.transform.LookAt(target);
	}

	// Stands in for the UFPS weapon: the Witch's staff looses the poison arrow, the bow the plain one.
	public static void Fire () {
		Transform cam = UnityEngine.Camera.main.transform;
		Object.Instantiate(GameObject.Find("_Game").GetComponent<PlayerClass>().myClass == 3 ? poisonArrow : arrow, cam.position, cam.rotation);
	}
}
