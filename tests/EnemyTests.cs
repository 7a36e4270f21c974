using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {
	// A Thief's run on floor 1 with crits left to the tests.
	static PlayerClass Run () {
		PlayerClass p = Game.Run();
		p.things[0].critChance = p.things[0].luck = 0;
		return p;
	}
	static Enemy Foe (string kind) { return Game.All<Enemy>().First(e => e.body.name == kind + "(Clone)"); }
	static Vector3 Player { get { return Game.Find("_Player").transform.position; } }

	[Fact]
	public void EnemyBehaviour () {
		PlayerClass p = Run();
		p.hasEyes = true;
		Enemy e = Foe("Skeleton");
		e.body.transform.position = Player + Vector3.back * 8;
		e.body.transform.rotation = Quaternion.identity;  // facing the player
		Game.Play("wait 8");
		Assert.Equal("_Body", e.name);
		Assert.InRange(Vector3.Distance(e.body.transform.position, Player), 0, 5);
		// Within meleeRange but off the room's RainPlane, which the player stands in the middle of.
		e.body.transform.position = Player + new Vector3(3.3f, 0, 1);
		float hp = p.currentHP;
		Game.Play("wait 3");
		Assert.InRange(hp - p.currentHP, 5, 6);
		Assert.True(e.hpbar.renderer.enabled);
	}

	[Fact]
	public void EnemyHits () {
		Run();
		Enemy e = Foe("Skeleton");
		e.TakeHit(4, false, false, false);
		Game.Play("wait 0.1");
		Assert.Equal(6, e.health);
		Assert.True(Game.Shows("4"));
	}

	[Fact]
	public void EnemyDeath () {
		PlayerClass p = Run();
		p.rage = true;
		p.currentHP = 70;
		Enemy e = Foe("Skeleton");
		e.TakeHit(10, false, false, false);
		Game.Play("wait 0.5");
		Assert.Equal(1, p.currentXP);
		Assert.Equal(72, p.currentHP);
		Assert.True(Game.Shows("+ 1 Experience from Skeleton"));
		Assert.False(e.body);
	}

	[Fact]
	public void PlayerDamageAndEnd () {
		PlayerClass p = Run();
		p.hit(30, false);
		Assert.Equal(50, p.currentHP);
		p.hit(50, false);
		Game.Play("wait 0.1");
		Assert.Equal("Death", Application.loadedLevelName);
		Assert.True(Game.Shows("Struck down in the dark"));
	}

	[Fact]
	public void TakeHitCrits () {
		PlayerClass p = Run();
		p.things[0].luck = 100;
		p.critPower = 3;
		Enemy e = Foe("Skeleton");
		e.TakeHit(2, false, false, false);
		Game.Play("wait 0.1");
		Assert.Equal(4, e.health);
		Assert.True(Game.Shows("Critically hit Skeleton for 6 damage"));
		// Unlucky again, but a hit while invisible (Cloak) still crits and shows the player.
		p.things[0].luck = 0;
		p.StartCoroutine("SetInvis");
		Game.Play("wait 1");
		e.TakeHit(1, false, false, false);
		Assert.Equal(1, e.health);
		Assert.False(p.invis);
	}

	[Fact]
	public void TakeHitLeechAndSplash () {
		PlayerClass p = Run();
		p.lifeLeech = p.splash = true;
		p.currentHP = 79.5f;
		Enemy e = Foe("Skeleton"), blob = Foe("Blob");
		blob.body.transform.position = e.body.transform.position + Vector3.right * 2;
		e.TakeHit(8, false, true, false);
		Game.Play("wait 0.1");
		Assert.Equal(80, p.currentHP);
		Assert.True(Game.Shows("Leeched 0.8 HP from Skeleton"));
		Assert.Equal(3, blob.health);
	}

	[Fact]
	public void TakeHitPoisonStacks () {
		Run();
		Enemy e = Foe("Skeleton");
		NavMeshAgent agent = e.body.GetComponent<NavMeshAgent>();
		e.TakeHit(0, true, false, false);
		e.TakeHit(0, true, false, false);
		Game.Play("wait 1");
		Assert.Equal(1, agent.speed);
		Assert.Equal(1, Engine.screen.Count(s => s.Key == "Skeleton was poisoned and slowed"));
		Game.Play("wait 2.5");
		Assert.Equal(4, e.health);
		Assert.Equal(10, agent.speed);
	}

	[Fact]
	public void BossResistsAndItsDeathWins () {
		PlayerClass p = Run();
		p.currentFloor = 5;
		Game.Play("goto GoChange", "F", "wait 2.5");
		Enemy king = Foe("King");
		king.TakeHit(0, true, false, false);
		king.TakeHit(0, true, false, false);
		Game.Play("wait 1");
		Assert.Equal(1, Engine.screen.Count(s => s.Key == "King resisted poison"));
		Assert.Equal(130, king.health);
		king.TakeHit(130, false, false, false);
		Game.Play("wait 1.5");
		Assert.Equal("Roguelike", Application.loadedLevelName);
		Game.Play("wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("c"));
		Assert.True(Game.Shows("The master of the dungeon is dead. You won"));
	}

	[Fact]
	public void EndCauses () {
		Game.Start();
		Game.Play("point Play", "click", "wait 1");
		PlayerClass p = Game.Get<PlayerClass>("_Game");
		p.hit(5, true);  // no class yet: busy
		Game.Play("Alpha1", "wait 0.1");
		Assert.Equal("Roguelike", Application.loadedLevelName);
		p.hit(80, true);
		Game.Play("wait 0.1");
		Assert.Equal("Death", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("c"));
	}

	// Other kinds of foe: a blob bursts on the player, ranged foes shoot, bombers throw, and an invisible player is lost.
	[Fact]
	public void EnemyAttackKinds () {
		PlayerClass p = Run();
		Enemy blob = Foe("Blob");
		// Near enough that its burst on touching the player, and the one its death would make, both reach it.
		blob.body.transform.position = Player + Vector3.back * 2;
		blob.body.transform.rotation = Quaternion.identity;
		for (int i = 0; i < 80 && blob.health > 0; i++) Game.Play("wait 0.1");
		Assert.Equal(0, blob.health);
		// The touch's burst kills it, and its death does not burst a second time.
		Assert.Equal(79, p.currentHP);
		Assert.Equal(1, Game.All<DestructFade>().Count(f => f.name == "BlobSplat(Clone)"));
		p.currentFloor = 2;
		Game.Play("goto GoChange", "F", "wait 2");
		// Kept in front of the player, facing it, until both have shot.
		bool bomb = false;
		for (int i = 0; i < 40 && !bomb; i++) {
			foreach (string kind in new[] { "Archer", "Bomber" }) {
				Foe(kind).body.transform.position = Player + Vector3.back * 8;
				Foe(kind).body.transform.rotation = Quaternion.identity;
			}
			Game.Play("wait 0.25");
			bomb = Game.All<Bomb>().Any();
		}
		Assert.True(bomb && Foe("Archer").body.audio.plays > 0);
		p.StartCoroutine("SetInvis");
		Game.Play("wait 1");
		Assert.False(Foe("Archer").transform.parent.parent.GetComponent<LookAtCamera>().enabled);
	}
}
