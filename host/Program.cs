using System;
using UnityEngine;

// Reads one command a line and plays it on the loaded scenes (see README).
public static class Program {
	public static void Main () {
		Scenes.Load();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) Console.Write(Play(line));
	}

	// Runs one typed command; returns what it prints.
	public static string Play (string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		KeyCode key;
		if ((w[0] == "goto" || w[0] == "fire") && !GameObject.Find("_Player")) return "no player in " + Application.loadedLevelName + "\n";
		switch (w[0]) {
		case "show":
			string text = "== " + Engine.screenLevel + "\n";
			foreach (var shown in Engine.screen) text += shown.Key + "\n";
			return text;
		case "wait":
			Engine.Frames((int)Math.Round(float.Parse(w[1]) * 60));
			return "";
		case "point":
			Input.Point(Named(w[1]));
			break;
		case "mouse":
			Input.Move(float.Parse(w[1]), float.Parse(w[2]));
			break;
		case "click":
			Input.Click();
			break;
		case "goto":
			GameObject target = Named(w[1]);
			if (!target) return "no " + w[1] + "\n";
			Scenes.Walk(target.transform.position, 2);
			break;
		case "fire":
			Scenes.Fire();
			break;
		default:
			if (!Enum.TryParse(w[0], out key)) return "unknown command: " + line + "\n";
			Input.Press(key);
			break;
		}
		Engine.Frames(1);
		return "";
	}

	// The scene object of that name or path's end ("Room5/GoChange"), an active one first: the
	// player may walk to a room that is off for being far.
	static GameObject Named (string name) {
		GameObject found = null;
		foreach (GameObject g in Engine.objects)
			if (!g.transform.root.gameObject.asset && ("/" + Path(g.transform)).EndsWith("/" + name) && (!found || !found.live && g.live)) found = g;
		return found;
	}
	static string Path (Transform t) { return t.parent ? Path(t.parent) + "/" + t.name : t.name; }
}
