/*
 * These tests check the scene's small per-frame behaviours by moving the player or camera and then
 * stepping frames. The behaviours covered are billboards, the compass, distance-based disabling
 * and removal, rain drops, fades, sounds, texture cycling and scrolling, and colour-driven
 * scaling. Frames advance at a fixed 1/60 s, so a count such as 60 frames stands for exactly one
 * second. Near compares vectors within 0.05 and prints both on failure.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PropTests {
	static Transform Me { get { return Game.Find("_Player").transform; } }
	static void Near (Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.05f, want + " " + got); }
	/// <summary>
	/// Rain drops are picked out from other fading objects by their clone name.
	/// </summary>
	static DestructFade[] Drops () { return Game.All<DestructFade>().Where(d => d.name == "RainDrop(Clone)").ToArray(); }

	[Fact]
	public void LookAtCamera_FacesCamera () {
		Game.Run();
		LookAtCamera l = Game.All<LookAtCamera>()[0];
		Me.position = l.transform.position + new Vector3(8, 4, 6);
		Engine.Frames(1);
		// With yOnly set, the height is dropped: the offset (8, 4, 6) becomes (8, 0, 6), which has
		// length 10, giving (0.8, 0, 0.6).
		Near(new Vector3(0.8f, 0, 0.6f), l.transform.forward);
		l.yOnly = false;
		Engine.Frames(1);
		Near((Camera.main.transform.position - l.transform.position).normalized, l.transform.forward);
	}

	[Fact]
	public void Compass_FacesTarget () {
		Game.Run();
		Me.position = new Vector3(10, 1, 5);
		Engine.Frames(1);
		// The compass forward must match the direction of (10, 1, 5) from the world origin.
		Near(new Vector3(10, 1, 5).normalized, Game.Find("Compass").transform.forward);
	}

	[Fact]
	public void DisableByDistance_TogglesRenderer () {
		Transform torch = Game.Run().startRoom.transform.Find("Torch");
		Renderer r = torch.renderer;
		DisableByDistance d = torch.GetComponent<DisableByDistance>();
		// Lowered so the player stays within the room's Disabler range.
		d.maxDist = 10;
		d.maxHdiff = 5;
		// Fifteen units sideways exceeds maxDist 10, which hides the renderer but keeps its
		// shadows; 8 units up exceeds maxHdiff 5 and turns off both; 2 units down is within range
		// and turns both back on.
		Me.position = torch.position + new Vector3(-15, -2, 0);
		Engine.Frames(25);
		Assert.True(!r.enabled && r.castShadows);
		Me.position = torch.position + Vector3.up * 8;
		Engine.Frames(25);
		Assert.True(!r.enabled && !r.castShadows);
		Me.position = torch.position + Vector3.down * 2;
		Engine.Frames(25);
		Assert.True(r.enabled && r.castShadows);
	}

	[Fact]
	public void Disabler_TogglesRoom () {
		GameObject room = Game.Run().startRoom;
		// The room is switched off with the player at x = 55 and back on at x = 45, each after 31
		// frames.
		Me.position = new Vector3(55, 1, 0);
		Engine.Frames(31);
		Assert.False(room.activeSelf);
		Me.position = new Vector3(45, 1, 0);
		Engine.Frames(31);
		Assert.True(room.activeSelf);
	}

	// Unseen, too high (a lower maxHdiff), then too far, each only after the delay.
	[Fact]
	public void DistanceDestruct_RemovesAfterDelay () {
		Game.Run();
		DistanceDestruct[] d = Game.All<DistanceDestruct>().ToArray();
		Me.position = Vector3.up * 11;
		// The camera sees d[0], then turns to d[2], which stays in view: d[0] is lost.
		Camera.main.transform.LookAt(d[0].transform.position);
		Engine.Frames(1);
		Camera.main.transform.LookAt(d[2].transform.position);
		d[1].maxHdiff = 5;
		// After 56 s both removable objects remain; by 61 s they are gone, while the one still in
		// view survives until the player moves far away.
		Engine.Frames(56 * 60);
		Assert.True(d[0] && d[1]);
		Engine.Frames(5 * 60);
		Assert.True(!d[0] && !d[1] && d[2]);
		Me.position = new Vector3(1000, 11, 0);
		Engine.Frames(130);
		Assert.True(!d[2]);
	}

	[Fact]
	public void DestructFade_FadesThenGoes () {
		Game.Run();
		// The newest drop stays opaque for 6 frames, is fading by 11 frames with its shader
		// switched to cutout, and is destroyed between 21 and 31 frames.
		Engine.Frames(1);
		DestructFade drop = Drops().Last();
		Material m = drop.renderer.material;
		Engine.Frames(5);
		Assert.Equal(1, m.color.a);
		Engine.Frames(5);
		Assert.InRange(m.color.a, 0.5f, 0.99f);
		Assert.Equal("Transparent/Cutout/Diffuse", m.shader.name);
		Engine.Frames(10);
		Assert.True(drop);
		Engine.Frames(10);
		Assert.True(!drop);
	}

	[Fact]
	public void MakeRain_OnRainPlanes () {
		Game.Run();
		Assert.NotEmpty(Drops());
		foreach (DestructFade d in Drops()) {
			Vector3 v = d.transform.position;
			Assert.Equal(0.1f, v.y, 3);
			// Each drop must lie within 3 of a multiple of 40 on x and z; for example, x = 41.5
			// rounds to 40 and is 1.5 away.
			Assert.InRange(Mathf.Max(Mathf.Abs(v.x - Mathf.Round(v.x / 40) * 40), Mathf.Abs(v.z - Mathf.Round(v.z / 40) * 40)), 0, 3);
		}
	}

	[Fact]
	public void HitSound_PlaysOnHardHit () {
		Game.Run();
		// The opened chest's item lands and plays one sound taken from randAudio.
		Game.Find("Chest").GetComponent<ItemBox>().trapChest = false; // an item, not a bomb
		Game.Play("goto Chest", "F", "wait 1");
		HitSound h = Game.All<HitSound>().Single();
		Assert.Equal(1, h.audio.plays);
		Assert.Contains(h.audio.clip, h.randAudio);
		// A soft touch stays quiet.
		h.rigidbody.useGravity = false;
		h.rigidbody.velocity = Vector3.down * 0.1f;
		h.transform.position += Vector3.up * 0.01f;
		Engine.Frames(30);
		Assert.Equal(1, h.audio.plays);
	}

	[Fact]
	public void CycleImages_StepsFrames () {
		Game.Start();
		CycleImages c = Game.Get<CycleImages>("Torch");
		for (int i = 1; i < 6; i++) {
			// The first change comes after 9 frames and later ones every 6; with four frames, i =
			// 4 shows frames[0] and i = 5 wraps round to frames[1].
			Engine.Frames(i == 1 ? 9 : 6);
			Assert.Same(c.frames[i % 4], c.renderer.material.mainTexture);
		}
	}

	[Fact]
	public void OffsetScroll_Scrolls () {
		Game.Start();
		// Sixty frames are one second, so the offset reaches (1, 0.1).
		Engine.Frames(60);
		Vector2 v = Game.Find("Backdrop").renderer.material.mainTextureOffset;
		Assert.Equal(1, v.x, 3);
		Assert.Equal(0.1f, v.y, 3);
	}

	[Fact]
	public void FadeColorBounce_ScalesWithColor () {
		Game.Run();
		GameObject g = Game.Find("GoChange");
		SpriteRenderer s = g.GetComponent<SpriteRenderer>();
		float lo = 9, hi = 0;
		for (int i = 0; i < 120; i++) {
			Engine.Frames(1);
			float x = g.transform.localScale.x;
			// Scale follows 6 - 5 * red, so red 1 gives 1 and red 0 gives 6; over two seconds both
			// ends must be nearly reached.
			Assert.Equal(6 - 5 * s.color.r, x, 3);
			lo = Mathf.Min(lo, x);
			hi = Mathf.Max(hi, x);
		}
		Assert.True(lo < 1.1f && hi > 5.9f);
	}

	[Fact]
	public void ChangeAnimSpeed_SetsStates () {
		Game.Start();
		Assert.All(Game.Get<Animation>("Torch").states, s => Assert.Equal(0.5f, s.speed));
	}

	[Fact]
	public void GarbageCollectManager_Collects () {
		Game.Start();
		// At least two full collections must happen within one second of frames.
		int n = System.GC.CollectionCount(2);
		Engine.Frames(60);
		Assert.True(System.GC.CollectionCount(2) - n >= 2);
	}

	[Fact]
	public void MyColors_CopiedAtAwake () {
		FieldInfo[] fs = typeof(MyColors).GetFields(BindingFlags.Public | BindingFlags.Static);
		// The statics are filled with junk before the scene loads, so the check passes only if
		// Awake copies each _my field over the matching static.
		foreach (FieldInfo f in fs) f.SetValue(null, new Color(0.1f, 0.2f, 0.3f, 0.4f));
		Game.Start();
		MyColors c = Game.Get<MyColors>("Colors");
		foreach (FieldInfo f in fs) Assert.Equal(typeof(MyColors).GetField("_my" + f.Name).GetValue(c), f.GetValue(null));
	}

	[Fact]
	public void OffsetScroll_RandomJumps () {
		Game.Start();
		OffsetScroll s = Game.Get<OffsetScroll>("Backdrop");
		s.randomOffset = true;
		// The seed is reset to 3 after the frame, so the two values drawn here match the random
		// jump just applied.
		Random.seed = 3;
		Engine.Frames(1);
		Random.seed = 3;
		Assert.Equal(new Vector2(Random.value, Random.value), s.renderer.material.mainTextureOffset);
	}
}
