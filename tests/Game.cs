using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Loads the host's scenes afresh and plays typed lines on them, as the start does.
public static class Game {
	public static void Start () {
		Engine.Reset();
		Random.seed = 7;
		Scenes.Load();
	}

	// Title, Play, then class key (1-4): a run on floor 1.
	public static PlayerClass Run (string classKey = "Alpha1") {
		Start();
		Play("point Play", "click", "wait 1", classKey, "wait 1.5");
		return Get<PlayerClass>("_Game");
	}

	public static string Play (params string[] lines) { return string.Concat(lines.Select(Program.Play)); }
	public static GameObject Find (string name) { return GameObject.Find(name); }
	public static T Get<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	// Each T on an active scene object.
	public static List<T> All<T> () where T : Component { return Engine.Components<T>(); }
	public static bool Shows (string text) { return Engine.screen.Any(s => s.Key == text); }
}
