using UnityEngine;
using System.Collections.Generic;

/// <summary>On "_Game": shows the latest messages at the bottom left, each in its colour.</summary>
public class MessageList : MonoBehaviour {

	public static MessageList Instance;
	public int maxLines = 5;
	public float lifeTime = 4f;
	public float lineHeight = 20f;

	class Line {
		public string text;
		public Color color;
		public float time;
	}
	List<Line> lines = new List<Line>();

	void Awake () {
		Instance = this;
	}

	public void AddMessage (string msg, Color color) {
		Line l = new Line();
		l.text = msg;
		l.color = color;
		l.time = Time.time;
		lines.Add(l);
		if (lines.Count > maxLines)
			lines.RemoveAt(0);
	}

	void OnGUI () {
		// Drawn upward from the bottom, so the newest line is last and lowest.
		float y = Screen.height - 10;
		for (int i = lines.Count - 1; i >= 0; i--) {
			if (Time.time - lines[i].time > lifeTime)
				break;
			y -= lineHeight;
			GUI.color = lines[i].color;
			GUI.Label(new Rect(10, y, Screen.width - 20, lineHeight), lines[i].text);
		}
	}
}
