/*
 * Drives one enemy from spawn to death. Awake scales its stats by floor and schedules ChaseUpdate
 * and RandomV on staggered repeating timers. ChaseUpdate refreshes the player distance d and the
 * line of sight, and steers the NavMeshAgent. Update reads d, applies poison ticks every half
 * second and calls DoAttack once FinishGo has set go. TakeHit is how all damage arrives, from the
 * player, from splash and from other blobs bursting. It starts DoDeath at zero health, which
 * grants XP, rolls potion drops, fades the sprite and destroys the body. Update and ChaseUpdate do
 * nothing until DelayedStart clears busy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Enemy : MonoBehaviour {

	SpriteRenderer sr;
	Color oColor;
	public float health = 10f;
	public float colorDecay = 10f;
	public GameObject body;
	public PlayerClass player;
	/// <summary>
	/// Counts down to the next poison tick; Update reloads it with timerDuration.
	/// </summary>
	private float m_timer;
	/// <summary>
	/// Attack cooldown, counted down only while DoAttack runs.
	/// </summary>
	private float m_timer2;
	float timerDuration = 0.5f;
	public int xp = 1;
	bool alive = true;
	int poison;
	public GameObject dmgTxt;
	public Transform man;
	Headbobber anim;
	/// <summary>
	/// Distance to the player, written by ChaseUpdate and read by Update and DoAttack.
	/// </summary>
	float d;
	NavMeshAgent navAgent;
	public float speed = 10f;
	float poisonedSpeed;
	float _speed;
	public float myDamage = 1f;
	public float hitRate = 0.5f;
	public float maxDist = 15f;
	public GameObject projectile;
	public GameObject head;
	LookAtCamera looker;
	public TextMesh hpbar;
	float maxHealth;
	public float updateFreq = 1f;
	public bool blob, isBoss = false;
	public GameObject blobber;
	bool go, crit;
	bool burst;
	public bool isMelee = true;
	public float meleeRange = 1f;
	public float projectileSpeed = 500f;
	public float minDist = 3f;
	public string enemyName;
	/// <summary>
	/// Starts true so nothing moves or attacks until DelayedStart has checked the spawn spot.
	/// </summary>
	bool busy = true;
	public bool canPoison = true;
	/// <summary>
	/// Set after the first "resisted poison" message so that message shows only once.
	/// </summary>
	bool hasRes;
	public bool bomber;
	public GameObject potion;
	/// <summary>
	/// Potion spawned last by DoPotions, kept so a mana drop can be moved off a health drop.
	/// </summary>
	GameObject p;
	bool canSee, hasSeen;
	RaycastHit hit2;

	Vector3 randomVect, navOffset;

	void Awake() {
		player = GameObject.Find("_Game").GetComponent<PlayerClass>();
		looker = transform.parent.GetComponent<LookAtCamera>();
		transform.parent = head.transform;
		navAgent = body.GetComponent<NavMeshAgent>();
		sr = GetComponentInChildren<SpriteRenderer>();
		anim = body.GetComponentInChildren<Headbobber>();
		// Any collider on layer 12 within radius 1 of the spawn point removes the whole enemy
		// before any stats or timers are set up.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 1, LayerMaskHelper.OnlyIncluding(12));
		foreach (Collider col in hitColliders) {
			Destroy(body.gameObject);
			return;
		}
		if(GameObject.Find("_Player")==null) {
			Destroy(gameObject);
			return;
		}
		man = GameObject.Find("_Player").transform;
		// Scaling starts at floor 2; on floor 3 this adds 12 damage, 15 health and 3 XP.
		if (player.currentFloor > 1) {
			myDamage += player.currentFloor * 4;
			health += player.currentFloor * 5;
			xp += player.currentFloor;
		}
		_speed = speed;
		poisonedSpeed = 1;
		// Taken after floor scaling, so poison ticks use the scaled health.
		maxHealth = health;
		oColor = sr.color;
		
		anim.enabled = false;
		navAgent.enabled = true;
		// RandomV has not run yet, so randomVect still holds its default zero vector here.
		navAgent.destination = randomVect;
		hpbar.text = "" + Mathf.Round(health);
		// Random.value offsets spread the first calls of many enemies over up to a second.
		InvokeRepeating ("ChaseUpdate", Random.value, updateFreq);
		InvokeRepeating("RandomV", Random.value, 0.5f);
		// The integer Random.Range gives 0 to 7 seconds before this enemy may attack.
		Invoke ("FinishGo", Random.Range(0, 8));
	}

	void Start () {
		Invoke ("DelayedStart", 1f);
	}
	void DelayedStart() {
		RaycastHit chit;
		Ray bray = new Ray(transform.position, Vector3.down);
		// An enemy standing over the player's start room is removed, unless it is a boss.
		if(Physics.Raycast(bray, out chit, 1000, LayerMaskHelper.EverythingBut(25)) && !isBoss && chit.transform.root.name.Equals(player.startRoom.name)) {
			Destroy(body.gameObject);
			return;
		}
		busy = false;
	}
	void Update () {
		// Nothing runs while the game is paused or slowed, during the first 1.5 s of the level, or
		// while the player or this enemy is busy.
		if (Time.timeScale != 1 || Time.timeSinceLevelLoad < 1.5f || player.busy || busy)
			return;

		health = Mathf.Clamp (health, 0, 999);
		if (player.hasEyes && !hpbar.renderer.enabled || isBoss) {
			hpbar.renderer.enabled = true;
		} else if (!player.hasEyes && hpbar.renderer.enabled && !isBoss) {
			hpbar.renderer.enabled = false;
		}
		if (d > maxDist)
			anim.enabled = false;
		if (!alive)
			return;
		// Melee enemies other than rats also push straight forward when farther than 4 and in
		// sight, on top of agent movement.
		if(d>4 && canSee && !player.invis && alive && isMelee && enemyName.CompareTo("rat")!=0)
			body.transform.Translate(Vector3.forward*navAgent.speed*Time.deltaTime, Space.Self);
		// One pass every 0.5 s: a poisoned hit adds 3 ticks, so with maxHealth 25 it costs 2.5
		// health per tick over about 1.5 s.
		if (m_timer <= 0) {
			if (poison > 0) {
				hpbar.renderer.material.color = MyColors.Green;
				speed = poisonedSpeed;
				poison--;
				// The poison-tick flag makes TakeHit take 10% of maxHealth and skip crits, leech,
				// splash and its own damage text.
				TakeHit(0, false, false, true);
				if (health!=0) {
					GameObject dmg = (GameObject)Instantiate(dmgTxt, transform.position, Quaternion.identity);
					dmg.GetComponentInChildren<TextMesh>().text = maxHealth*0.1f + "";
					dmg.GetComponentInChildren<TextMesh>().color = MyColors.Green;
					dmg.GetComponentInChildren<Rigidbody>().AddForce(Vector3.up * 200);
					dmg.GetComponentInChildren<Rigidbody>().AddForce(transform.forward * 50);
					dmg.GetComponentInChildren<Rigidbody>().AddForce(transform.right * 100);
					Destroy(dmg, 1f);
				}
			}
			else {
				// Restores the base speed captured in Awake once the poison ticks run out.
				speed = _speed;
				hpbar.renderer.material.color = MyColors.Yellow;
			}
			m_timer = timerDuration;
		}
		m_timer -= Time.deltaTime;
		if (!player.invis || isBoss) {
			if(!looker.enabled)
				looker.enabled = true;
			if(hasSeen)
				anim.enabled = true;
			if (go)
				DoAttack();
		} else {
			// While the player is invisible, a non-boss enemy stops animating and facing the
			// camera, and its chase range drops to 25.
			if (!isBoss) {
				maxDist = 25;
				anim.enabled = false;
				looker.enabled = false;
			}
		}
		// Applies this frame's speed, which poison may have lowered.
		navAgent.speed = speed;
	}

	void FinishGo() {
		go = true;
	}

	void DoAttack() {
		// Both attack types share the m_timer2 cooldown and the maxDist range check.
		if (m_timer2 <= 0 && d < maxDist) {
			RaycastHit bhit;
			// Blobs do not strike. On touching the player they burst, hurting enemies within 5 and
			// calling player.hit once per layer-30 collider within 3.5. They then take 30 damage
			// themselves, and a death this brings does not burst again.
			if (rigidbody.SweepTest(transform.forward, out bhit, meleeRange) && isMelee && bhit.transform.name.CompareTo("_Player") == 0) {
				if(!blob)
					player.hit(myDamage, false);
				if(isMelee)
					m_timer2 = hitRate;
				if (blob) {
					burst = true;
					Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5, LayerMaskHelper.OnlyIncluding(25));
					foreach (Collider col in hitColliders) {
						col.GetComponent<Enemy>().TakeHit(myDamage, false, true, false);
					}
					hitColliders = Physics.OverlapSphere(transform.position, 3.5f, LayerMaskHelper.OnlyIncluding(30));
					foreach (Collider col in hitColliders) {
						player.hit(myDamage, true);
					}
					TakeHit(30, false, false, false);
					burst = false;
					Instantiate(blobber, transform.position, Quaternion.identity);
				}
			}
			// Ranged enemies fire only in sight and farther than minDist.
			if (canSee && !isMelee && d > minDist) {
				GameObject g = (GameObject)(Instantiate(projectile, transform.position, Quaternion.identity));
				g.layer = 11;
				// A gravity projectile prefab is aimed just below the camera at 0.75 scale with
				// half speed; other prefabs go at 0.5 scale with a quarter of their speed.
				if (g.rigidbody.useGravity) {
					g.rigidbody.useGravity = false;
					g.transform.LookAt(Camera.main.transform.position+Vector3.up*-0.25f);
					g.transform.localScale*=0.75f;
					if(!bomber)
						g.GetComponent<ArrowBeam>().speed *= 0.5f;
				} else {
					g.transform.localScale*=0.5f;
					g.transform.LookAt(Camera.main.transform.position);
					if(!bomber)
						g.GetComponent<ArrowBeam>().speed *= 0.25f;
					if(!bomber)
						g.GetComponentInChildren<ArrowBeam>().dist = 0.5f;
				}
				body.audio.Play();
				if(!bomber) {
					g.GetComponent<ArrowBeam>().Damage = myDamage;
					g.GetComponent<ArrowBeam>().hitPlayer = true;
					g.GetComponent<ArrowBeam>().backDist = 0.01f;
				}
				if(bomber) {
					g.GetComponentInChildren<Bomb>().damage = myDamage;
				}
				// Picks a new approach offset after each shot.
				RandomV();
				
				// Cooldown is hitRate plus up to 0.5 s; with hitRate 0.5 the next shot comes 0.5
				// to 1.0 s later.
				m_timer2 = hitRate + Mathf.Clamp(Random.value, 0, 0.5f);
			}
		}
		m_timer2 -= Time.deltaTime;
	}
	/// <summary>
	/// Applies one hit: rolls a crit, handles life leech, poison and splash, lowers health, then
	/// flashes the sprite or starts DoDeath.
	/// </summary>
	public void TakeHit(float damage, bool doPoison, bool goSplash, bool isPoisonTick) {
		RandomV();
		Color c = MyColors.Yellow;
		// A hit non-blob enemy keeps chasing from up to 75 away.
		if(!blob)
			maxDist = 75f;
		hasSeen = true;
		// Crit chance is critChance plus 1% per luck point, so 0.05 with luck 10 gives 0.15.
		// Invisibility is checked after the blob override, so a blob's hit still crits and ends
		// invisibility. A poison tick does neither.
		if (Random.value < player.things[player.myClass].critChance+player.things[player.myClass].luck*0.01f) {
			crit = true;
		}
		if (isPoisonTick)
			crit = false;
		if(blob)
			crit = false;
		if(player.invis && !isPoisonTick) {
			player.StopCoroutine("SetInvis");
			crit = true;
			player.invis = false;
		}
		if (crit) {
			damage *= player.critPower;
			c = MyColors.Red;
			crit = false;
			audio.Play ();
			string critMsg = "Critically hit " + enemyName + " for " + damage + " damage";
			MessageList.Instance.AddMessage(critMsg, MyColors.Red);
		} 
		if (!isPoisonTick && player.lifeLeech && player.currentHP < player.things[player.myClass].maxHP) {
			// Heals damage times leechLife, clamped between 0.05 and the enemy's health before
			// this hit; 20 damage at 0.1 leech heals 2, but only 1.5 if 1.5 health is left.
			player.currentHP += Mathf.Clamp(damage*player.leechLife, 0.05f, health);
			string leech = "Leeched " + Mathf.Clamp(damage*player.leechLife, 0.05f, health) + " HP from " + enemyName;
			MessageList.Instance.AddMessage(leech, MyColors.Blue);
			player.currentHP = Mathf.Clamp(player.currentHP, 0, player.things[player.myClass].maxHP);
		}
		if (doPoison && canPoison) {
			speed = 1f;
			if(poison <= 0) {
				string p = enemyName + " was poisoned and slowed";
				MessageList.Instance.AddMessage(p, MyColors.Green);
			}
			// Each poisoning hit adds 3 more ticks on top of any left.
			poison += 3;
		} 
		if(doPoison && !canPoison && !hasRes) {
			string p = enemyName + " resisted poison";
			MessageList.Instance.AddMessage(p, MyColors.Green);
			hasRes = true;
		}
		if(!isPoisonTick) {
			if(player.splash && goSplash) {
				// Splash hits enemies on layer 25 within 4 for a quarter of the damage, skipping
				// this collider, and passes goSplash false so it does not chain.
				Collider[] hitColliders = Physics.OverlapSphere(transform.position, 4, LayerMaskHelper.OnlyIncluding(25));
				foreach (Collider col in hitColliders) {
					if(col != collider) {
						col.GetComponentInChildren<Enemy>().TakeHit(damage/4, false, false, false);
					}
				}
			}
			GameObject dmg = (GameObject)Instantiate(dmgTxt, transform.position, Quaternion.identity);
			dmg.GetComponentInChildren<TextMesh>().text = "" + damage;
			dmg.GetComponentInChildren<TextMesh>().color = c;
			dmg.GetComponentInChildren<Rigidbody>().AddForce(Vector3.up * 250);
			dmg.GetComponentInChildren<Rigidbody>().AddForce(transform.forward * 100);
			dmg.GetComponentInChildren<Rigidbody>().AddForce(-transform.right * 100);
			Destroy(dmg, 1f);
		}
		if (!isPoisonTick) {
			health -= damage;
		} else {
			health -= maxHealth * 0.1f;
		}
		health = Mathf.Clamp (health, 0, 999);
		// Whole values show without decimals, others with one; at zero health the division gives
		// NaN, so "0.0" is shown.
		if(health/Mathf.Round(health)==1) hpbar.text = ""+health; else hpbar.text = health.ToString("F1");
		
		transform.parent.audio.Play();
		if(health >= 1)
			StartCoroutine("Flash");
		// The alive check stops hits during the fade-out from starting DoDeath again.
		if(health <= 0 && alive)
			StartCoroutine("DoDeath");
	}
	
	IEnumerator DoDeath () {
		// Cleared first so Update, DoAttack and any later TakeHit calls see a dead enemy.
		alive = false;
		if (player.rage) {
			string b = "+ 2 HP for Berzerk kill";
			player.currentHP += 2;
			MessageList.Instance.AddMessage(b, MyColors.Blue);
			player.currentHP = Mathf.Clamp(player.currentHP, 0, player.things[player.myClass].maxHP);
		}
		if(blob && !alive && !burst) {
			// A dying blob that is not already bursting on the player bursts with splash on, so
			// neighbouring blobs it kills burst in turn.
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3, LayerMaskHelper.OnlyIncluding(25));
			foreach (Collider col in hitColliders) {
				col.GetComponent<Enemy>().TakeHit(myDamage, false, true, false);
			}
			hitColliders = Physics.OverlapSphere(transform.position, 3, LayerMaskHelper.OnlyIncluding(30));
			foreach (Collider col in hitColliders) {
				player.hit(myDamage, true);
			}
			Instantiate(blobber, transform.position, Quaternion.identity);
		}
		if(isBoss) {
			Instantiate(blobber, transform.position, Quaternion.identity);
		}
		DoPotions();
		hpbar.text = "";
		poison = 0;
		Color currentColor = sr.color;
		// With the collider off, raycasts and splash overlaps no longer find this enemy.
		collider.enabled = false;
		audio.Play();
		string a = "+ " + xp + " Experience from " + enemyName;
		MessageList.Instance.AddMessage(a, MyColors.Blue);
		player.currentHP = Mathf.Clamp(player.currentHP, 0, player.things[player.myClass].maxHP);
		GameObject spark = (GameObject)Instantiate(dmgTxt, transform.position, Quaternion.identity);
		spark.GetComponentInChildren<TextMesh>().text = "+" + xp + " EXP";
		spark.GetComponentInChildren<TextMesh>().color = Color.blue;
		spark.GetComponentInChildren<Rigidbody>().useGravity = false;
		spark.GetComponentInChildren<Rigidbody>().AddForce(Vector3.up * 150);
		Destroy(spark, 1f);
		player.currentXP += xp;
		maxDist = 1000;
		// Alpha drops by colorDecay per second, so the default 10 fades out in about 0.1 s.
		while (sr.color.a > 0) {
			currentColor.a -= colorDecay * Time.deltaTime;
			sr.color = currentColor;
			yield return null;
		}
		Destroy(body);
		if(isBoss) {
			// A boss death tells the player to finish 2 s later.
			player.Invoke("Finish", 2f);
		}
	}
	
	/// <summary>
	/// Blinks white twice, 0.05 s per step.
	/// </summary>
	IEnumerator Flash() {
		sr.color = MyColors.White;
		yield return new WaitForSeconds(0.05f);
		sr.color = oColor;
		yield return new WaitForSeconds(0.05f);
		sr.color = MyColors.White;
		yield return new WaitForSeconds(0.05f);
		sr.color = oColor;
	}
	void ChaseUpdate () {
		if (busy)
			return;
		d = Vector3.Distance(transform.position, man.position);
		Ray ray = new Ray(transform.position, body.transform.forward);
		// The ray ignores layer 11, the layer given to fired projectiles, so shots in flight do
		// not block sight.
		if(d<maxDist && Physics.Raycast (ray, out hit2, 50, LayerMaskHelper.EverythingBut(11))) {
			if (hit2.transform.name.CompareTo("_Player")==0 && !player.busy) {
				// Renames the enemy once it sees the player; GateDoor opens for layer-25 objects
				// named "_Body".
				transform.name = "_Body";
				hasSeen = true;
				canSee = true;
				if(!blob)
					maxDist = 50;
			} else
				canSee = false;
		} else
			canSee = false;
		// Each call has a 7.5% chance to switch the agent off even in range, which makes the chase
		// stutter.
		if (d < maxDist && body.activeSelf && alive && Random.value > 0.075f && hasSeen) {
			if (!navAgent.enabled) {
				navAgent.enabled = true;
				navAgent.stoppingDistance = 3;
			}
			if (!navAgent.pathPending) {
				if(!player.invis || isBoss)
					navAgent.SetDestination (man.position+navOffset);
				else
					navAgent.SetDestination (randomVect);
			}
		} else {
			if (navAgent.enabled)
				navAgent.enabled = false;
		}
	}
	void DoPotions() {
		// Each tier rolls again: luck 10 gives 5% for a plain potion, else 2% for power 10, else
		// 1.2% for power 20; the mana rolls follow the same pattern.
		if (Random.value < player.things[player.myClass].luck*0.005f) {
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
		} else if (Random.value < player.things[player.myClass].luck*0.002f) {
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
			p.GetComponent<Items>().power = 10;
		} else if (Random.value < player.things[player.myClass].luck*0.0012f) {
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
			p.GetComponent<Items>().power = 20;
		}
		if (Random.value < player.things[player.myClass].luck*0.005f) {
			// Moves an earlier health drop one unit right so the two potions do not overlap.
			if(p != null)
				p.transform.position+=Vector3.right;
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
			p.GetComponent<Items>().power = 5;
			p.GetComponent<Items>().myName = "ManaPotion";
		} else if (Random.value < player.things[player.myClass].luck*0.002f) {
			if(p != null)
				p.transform.position+=Vector3.right;
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
			p.GetComponent<Items>().power = 10;
			p.GetComponent<Items>().myName = "ManaPotion";
		} else if (Random.value < player.things[player.myClass].luck*0.0012f) {
			if(p != null)
				p.transform.position+=Vector3.right;
			p = (GameObject)Instantiate(potion, transform.position, Quaternion.identity);
			p.GetComponent<Items>().power = 20;
			p.GetComponent<Items>().myName = "ManaPotion";
		}
		p = null;

	}

	void RandomV() {
		randomVect.y = body.transform.position.y;
		// Wander target with integer x and z from 0 to 99 at the body's height.
		randomVect.x = Random.Range(0, 100);
		randomVect.z = Random.Range(0, 100);
		if(!isMelee) {
			navOffset.x = Random.Range(1, 5);
			navOffset.z = Random.Range(1, 5);
			navOffset.y = 0;
		} else {
			// With equal bounds the integer Random.Range returns 1, so melee enemies always use
			// offset (1, 0, 1).
			navOffset.x = Random.Range(1, 1);
			navOffset.z = Random.Range(1, 1);
			navOffset.y = 0;
		}
	}
	/// <summary>
	/// Cross product of two triangle edges: a normal that is not normalized, with length twice the
	/// triangle's area.
	/// </summary>
	Vector3 GetNormal(Vector3 a, Vector3 b, Vector3 c) {
		
		Vector3 u = b - a;
		Vector3 v = c - a;
		return Vector3.Cross(u, v);
	}
}
