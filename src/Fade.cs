using UnityEngine;
using System.Collections;

/// <summary>On the Fade prefab: Alpha fades a material's colour for the caller's coroutine.</summary>
public class Fade : MonoBehaviour {

	public static Fade use;

	void Awake () {
		use = this;
	}

	public IEnumerator Alpha (Material material, float start, float end, float time) {
		Color c = material.color;
		for (float t = 0; t < time; t += Time.deltaTime) {
			c.a = Mathf.Lerp(start, end, t / time);
			material.color = c;
			yield return null;
		}
		c.a = end;
		material.color = c;
	}
}
