/*
 * These tests play through runs and check dungeon generation, gates, spawns, chests, pickups,
 * traps, projectiles, bombs and floor scaling. Class keys Alpha1 to Alpha4 give myClass 0 to 3,
 * and the things array is indexed by myClass to set each class's luck or crit chance. Helpers find
 * state through Game.All snapshots: Opened compares the Items present before and after a chest
 * opens, and Drop instantiates item prefabs directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {
	static PlayerClass P { get { return Game.Get<PlayerClass>("_Game"); } }
	static Transform Me { get { return Game.Find("_Player").transform; } }
	// Every room, the far ones too: a Disabler keeps its room while it is off.
	static List<Transform> Rooms () { return Game.All<Disabler>().Select(d => d.thing).ToList(); }
	/// <summary>
	/// The order west, east, north, south matches GetLeft, GetRight, GetTop and GetBottom in
	/// RoomJoins.
	/// </summary>
	static GameObject[] Doors (RoomGame g) { return new[] { g.doorWest, g.doorEast, g.doorNorth, g.doorSouth }; }
	static readonly string[] Common = { "Gold", "HealthPotion", "ManaPotion" };
	// What a chest drops when PlayerClass's Chest handler opens it.
	static List<string> Opened (ItemBox box) {
		var old = Game.All<Items>();
		box.OpenCrate();
		return Game.All<Items>().Except(old).Select(i => i.myName).ToList();
	}
	static Enemy Skeleton () { return Game.All<Enemy>().First(x => x.enemyName == "Skeleton"); }
	static Items Drop (GameObject prefab, Vector3 at) {
		// The prefab is cast to GameObject to read its Items component.
		return ((GameObject)Object.Instantiate(prefab, at, Quaternion.identity)).GetComponent<Items>();
	}

	[Fact]
	public void ClassChoice () {
		Game.Start();
		// Pointing at a class shows its bio, and moving away restores the prompt; the Witch click
		// gives myClass 3 with 70 HP.
		Game.Play("point Play", "click", "wait 1", "point Witch");
		var bio = Game.Get<GUIText>("ClassBio");
		Assert.Equal("A staff of poison that slows", bio.text);
		Game.Play("mouse 0 0");
		Assert.Equal("Choose a class: 1-4", bio.text);
		Game.Play("point Witch", "click");
		Assert.Equal(3, P.myClass);
		Assert.Equal(70, P.currentHP);
		Assert.False(bio.transform.parent.gameObject.activeSelf);
		Assert.Equal(Color.black, Camera.main.backgroundColor);
		// Key 3 picks myClass 2, which starts at 150 HP.
		Assert.Equal(150, Game.Run("Alpha3").currentHP);
	}

	[Fact]
	public void Dungeon () {
		var p = Game.Run();
		var rooms = Rooms();
		Assert.Equal(6, rooms.Count);
		// The walk joins 6 rooms by 5 doorways, each open from both sides.
		Assert.Equal(10, rooms.Sum(r => Doors(r.GetComponent<RoomGame>()).Count(b => !b.activeSelf)));
		// The player starts one unit above the start room's centre.
		Assert.Equal(p.startRoom.transform.position + Vector3.up, Me.position);
	}

	[Fact]
	public void Gates () {
		Transform s = Game.Run().startRoom.transform;
		for (int i = 0; i < 4; i++)
			Assert.Equal(s.Find("Blocker" + i).gameObject.activeSelf, s.Find("Gate" + i) == null);
		var gates = Game.All<GateDoor>().Where(g => g.transform.root == s).Select(g => g.gameObject).ToList();
		// Dividing by 15 scales each gate's local position down so the player can be placed 11 and
		// 8.4 units along it.
		Vector3 a = gates[0].transform.localPosition / 15, b = gates[1].transform.localPosition / 15;
		// 5.5 from the first gate, off its sweeps; 6.7 from the second, whose sweep meets the player.
		Me.position = new Vector3(a.x * 11 + a.z * 3.6f, 1, a.z * 11 + a.x * 3.6f);
		Game.Play("wait 0.5");
		Me.position = new Vector3(b.x * 8.4f, 1, b.z * 8.4f);
		Game.Play("wait 1");
		// Both gates have opened: the GateDoor is removed, the collider is off, one sound has
		// played and the gate has risen above 3.
		Assert.All(gates, g => {
			Assert.Null(g.GetComponent<GateDoor>());
			Assert.False(g.collider.enabled);
			Assert.Equal(1, g.audio.plays);
			Assert.True(g.transform.localPosition.y > 3);
		});
	}

	[Fact]
	public void EnemySpawns () {
		Game.Run();
		var rooms = Rooms();
		// Each enemy is counted against the room whose centre is nearest to it.
		var byRoom = Game.All<Enemy>().ToLookup(e => rooms.OrderBy(r => (r.position - e.body.transform.position).sqrMagnitude).First().name);
		Assert.Empty(byRoom["Room0"]);
		// The start room has no enemies and every other room has one or two; floor 1 spawns only
		// Skeletons and Blobs.
		foreach (var r in rooms.Skip(1)) Assert.InRange(byRoom[r.name].Count(), 1, 2);
		Assert.All(Game.All<Enemy>(), e => Assert.Contains(e.enemyName, new[] { "Skeleton", "Blob" }));
	}

	[Fact]
	public void Interact () {
		Game.Run();
		var cross = Game.Find("Crosshair");
		Game.Play("goto Chest");
		// The prompt replaces the crosshair; looking straight up brings it back, and freeing the
		// cursor hides it again.
		Assert.True(Game.Shows("Press F"));
		Assert.False(cross.activeSelf);
		Game.Play("F");
		Assert.True(Game.Shows("Opened Chest"));
		Camera.main.transform.LookAt(Camera.main.transform.position + Vector3.up);
		Game.Play("wait 0.1");
		Assert.True(cross.activeSelf);
		Screen.lockCursor = false;
		Game.Play("wait 0.1");
		Assert.False(cross.activeSelf);
	}

	[Fact]
	public void Chests () {
		var p = Game.Run();
		p.things[0].luck = 65;  // the trap chest never spits its bomb
		// bonusItem makes the chest drop two items, both common.
		p.bonusItem = true;
		var box = Game.Get<ItemBox>("Chest");
		var old = Game.All<Items>();
		Game.Play("goto Chest", "F");
		Assert.Equal("ChestOpen", box.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Untagged", box.tag);
		Assert.Equal(1, box.audio.plays);
		var drops = Game.All<Items>().Except(old).ToList();
		Assert.Equal(2, drops.Count);
		Assert.All(drops, i => Assert.Contains(i.myName, Common));
		// On floor 2 a trap chest's bomb hurts by the chest's damage, 5 + 2.
		p.things[0].luck = -100;
		Game.Play("goto GoChange", "F", "wait 1.2", "goto Chest", "F");
		Game.All<Bomb>().Single().delayTime = 0.1f;
		float hp = p.currentHP;
		Game.Play("wait 0.4");
		Assert.Equal(hp - 7, p.currentHP);
	}

	[Fact]
	public void Pickups () {
		var p = Game.Run();
		p.things[0].luck = 100;
		var at = Game.Find("Chest").transform.position + Vector3.left * 3;
		// The items are set out 3 units apart so each goto reaches a single one; mana's deathTime
		// of 1 makes it vanish within the 2.2 s waited.
		Items gold = Drop(p.commonItems[0], at), hp = Drop(p.commonItems[1], at + Vector3.back * 3), mana = Drop(p.commonItems[2], at + Vector3.back * 9);
		Drop(p.itemChoices[0], at + Vector3.back * 6);
		mana.deathTime = 1;
		p.currentHP = 78;
		Game.Play("wait 0.2");
		// With luck 100, gold's power lands between 105 and 149.
		Assert.InRange(gold.power, 105, 149);
		Assert.Equal(MyColors.Red, hp.GetComponent<SpriteRenderer>().color);
		Game.Play("goto Gold", "F", "goto HealthPotion", "F", "goto Eyes", "F");
		Assert.Equal(gold.power, p.gold);
		// 78 HP plus a potion stops at 80, this class's maximum.
		Assert.Equal(80, p.currentHP);
		Assert.Equal("HealthPotion1", p.audio.clip.name);
		Assert.True(p.hasEyes);
		Assert.True(mana);
		Game.Play("wait 2");
		Assert.False(mana);
	}

	[Fact]
	public void NextFloor () {
		// Moving on destroys the old room but keeps the floor count, class, HP, XP and splash.
		var p = Game.Run("Alpha3");
		p.currentHP = 100;
		p.currentXP = 4;
		p.splash = true;
		var old = p.startRoom;
		Game.Play("goto GoChange", "F", "wait 1");
		Assert.False(old);
		Assert.Equal(2, p.currentFloor);
		Assert.Equal(2, p.myClass);
		Assert.Equal(100, p.currentHP);
		Assert.Equal(4, p.currentXP);
		Assert.True(p.splash);
		Assert.True(Game.Shows("Floor 2"));
		Assert.False(p.transform.Find("ClassMenu").gameObject.activeSelf);
	}

	[Fact]
	public void Traps () {
		Game.Start();
		Game.Play("point Play", "click", "Alpha1");
		// Setting spawnChance to 1 before the run starts makes every hazard spawn; the start room
		// has none, so one fewer than the room count remain.
		foreach (var h in Game.All<Hazards>()) h.spawnChance = 1;
		Game.Play("wait 2.9");
		var kept = Game.All<Hazards>();
		Assert.Equal(Game.All<RoomGame>().Count - 1, kept.Count);
		Assert.All(kept, h => Assert.Equal(2, h.audio.plays));
		var p = P;
		var spike = Game.All<Items>().First(i => i.isTrap);
		Transform trap = spike.transform.parent;
		var e = Game.All<Enemy>().First();
		float hp = p.currentHP, eh = e.health;
		e.body.transform.position = spike.transform.position + new Vector3(2, 0.75f, 0);
		Me.position = spike.transform.position + new Vector3(0, 0.75f, 1.5f);
		Game.Play("wait 0.1");
		// Any spike hurts both the player and a nearby enemy, plays its particles and sound once,
		// removes the spike, and removes the trap 2 s later.
		Assert.Equal(hp - 6, p.currentHP);  // power 5 + floor 1
		Assert.True(e.health < eh);
		Assert.Equal(1, trap.particleSystem.plays);
		Assert.Equal(1, trap.audio.plays);
		Assert.False(spike);
		Game.Play("wait 2");
		Assert.False(trap);
	}

	[Fact]
	public void Arrows () {
		var p = Game.Run("Alpha2");  // Archer: strength 5
		// A crit chance of -1 rules out crits, so damage stays exact.
		p.things[1].critChance = -1;
		var e = Skeleton();
		var dart = (GameObject)Object.Instantiate(e.projectile, Me.position - Me.forward * 3, Me.rotation);
		dart.GetComponent<ArrowBeam>().hitPlayer = true;
		dart.GetComponent<ArrowBeam>().Damage = 3;
		Game.Play("wait 0.2");
		// The dart's 3 damage brings 90 HP down to 87, and the dart is destroyed.
		Assert.Equal(87, p.currentHP);
		Assert.False(dart);
		Scenes.Walk(p.startRoom.transform.Find("Blocker0").position, 5);
		// A shot at the blocker starts more than 1.8 from the camera, breaks on the wall and
		// leaves dust.
		Game.Play("fire");
		var shot = Game.All<ArrowBeam>().Single(a => !a.hitPlayer);
		Assert.True(Vector3.Distance(shot.transform.position, Camera.main.transform.position) > 1.8f);  // from the bow
		Game.Play("wait 0.5");
		Assert.False(shot);
		Assert.Contains(Game.All<DestructFade>(), d => d.name == "Dust(Clone)");
		Scenes.Walk(e.transform.position, 4);
		Game.Play("fire", "wait 0.2");
		// Strength 5 takes a 10-health Skeleton down to 5.
		Assert.Equal(5, e.health);
		p = Game.Run("Alpha4");  // Witch: strength 6; the staff's arrow falls and poisons
		p.things[3].critChance = -1;
		e = Skeleton();
		Scenes.Walk(e.transform.position, 4);
		Game.Play("fire", "wait 2");
		Assert.Equal(10 - 6 - 3, e.health);  // 3 poison ticks of 1
	}

	[Fact]
	public void Bombs () {
		var p = Game.Run("Alpha3");
		p.things[2].luck = -100;  // the chest always spits its bomb
		Game.Play("goto Chest", "F");
		var bomb = Game.All<Bomb>().Single();
		bomb.delayTime = 0.1f;  // before its Start picks the fuse
		var e = Skeleton();
		e.body.transform.position = bomb.transform.position + Vector3.right;
		e.health = 6;  // the bomb kills it, so it never strikes the player
		Game.Play("wait 0.4");
		// 150 HP less the chest bomb's 6 leaves 144; the emptied bomb hides its sprite and plays
		// its particles once.
		Assert.Equal(144, p.currentHP);  // the chest's damage, 5 + floor 1
		Assert.Equal(0, e.health);
		Assert.False(bomb.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(1, bomb.GetComponentInChildren<ParticleSystem>().plays);
		Game.Play("wait 2");
		Assert.False(bomb);
		// A bomb that meets the player goes off long before its fuse, and the fuse, ending while the
		// bomb is still there, does not set it off again.
		var thrown = (GameObject)Object.Instantiate(Game.Get<ItemBox>("Chest").bomb, Me.position + Me.forward * 1.5f, Quaternion.LookRotation(-Me.forward));
		thrown.GetComponent<Bomb>().delayTime = 0.5f;
		Game.Play("wait 0.1");
		// Contact costs 10 HP at once, and the later fuse does no further damage.
		Assert.Equal(134, p.currentHP);
		Game.Play("wait 1.8");
		Assert.Equal(134, p.currentHP);
	}

	[Fact]
	public void RoomJoins () {
		var p = Game.Run();
		var rooms = Rooms().Select(t => t.GetComponent<RoomGame>()).ToList();
		foreach (var g in rooms) {
			Room r = g.room;
			// Each door is active exactly when the room has no connection on that side.
			Assert.Equal(new[] { r.GetLeft(), r.GetRight(), r.GetTop(), r.GetBottom() }.Select(n => !r.IsConnectedTo(n)), Doors(g).Select(d => d.activeSelf));
		}
		Assert.Equal(6, rooms.Select(g => g.name).Distinct().Count());
		// Six distinct rooms are listed, with the first as the start room and the last as the end
		// room.
		Assert.Same(rooms[0].gameObject, p.startRoom);
		Assert.Same(rooms[5].gameObject, p.endRoom);
	}

	[Fact]
	public void ChestLuckAndSpecialItem () {
		var p = Game.Run();
		var boxes = Game.All<ItemBox>();
		p.things[0].luck = -100;  // trap chance 0.65 + 1
		Assert.Empty(Opened(boxes[0]));
		// A trapped chest drops no items, only a bomb that can hit both player and enemies.
		Assert.True(Game.All<Bomb>().Single().hitboth);
		boxes[1].trapChest = boxes[2].trapChest = false;
		string special = Opened(boxes[1]).Single();
		int k = System.Array.FindIndex(p.itemChoices, g => g.name == special);
		// The special drop sets exactly one itemIndex flag, at its own position in itemChoices.
		Assert.Equal(new[] { k }, Enumerable.Range(0, 6).Where(i => p.itemIndex[i]));
		for (int i = 0; i < 6; i++) p.itemIndex[i] = true;
		// Once all six flags are set, a chest falls back to a common item.
		Assert.Contains(Opened(boxes[2]).Single(), Common);
	}

	[Fact]
	public void FloorScaling () {
		var p = Game.Run();
		p.currentFloor = 3;
		Game.Play("goto GoChange", "F", "wait 1.2");
		// Floor 4
		Assert.All(Game.All<ItemBox>(), b => Assert.Equal(5 + 4, b.damage));
		Assert.All(Game.All<Items>().Where(i => i.isTrap), i => Assert.Equal(5 + 4, i.power));
		Assert.All(Game.All<Hazards>(), h => Assert.Equal(1 + 4, h.myDamage));
		Assert.All(Game.All<Enemy>(), e => {
			Assert.Equal(1 + 4, e.xp);
			Assert.Equal(1 + 16, e.myDamage);
			Assert.Contains(e.health - 20, new[] { 10f, 8f, 5f });
		});
		Assert.All(Game.All<EnemySpawner>(), s => Assert.Equal(2, s.minCount));
	}

	[Fact]
	public void StartRoomRemovals () {
		var p = Game.Run();
		Transform s = p.startRoom.transform;
		// The start room loses its chest, hazard and items; the GoChange item sits in the end
		// room.
		Assert.Null(s.Find("Chest"));
		Assert.Null(s.Find("Hazard"));
		Assert.DoesNotContain(Game.All<Items>(), i => i.transform.root == s);
		Assert.Equal(p.endRoom.transform, Game.All<Items>().Single(i => i.name == "GoChange").transform.root);
		// Gold dropped into the start room is removed within 1.1 s.
		var gold = Drop(p.commonItems[0], s.position + Vector3.up);
		Game.Play("wait 1.1");
		Assert.False(gold);
	}
}
