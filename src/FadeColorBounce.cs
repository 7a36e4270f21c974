/*
 * When colorBounce is set, the sprite color ping-pongs between colorStart and colorEnd every
 * duration seconds. The uniform scale swings with it from mx to mx + 5, so 12 to 17 by default.
 */
using UnityEngine;
public class FadeColorBounce : MonoBehaviour {

	public Color colorStart = Color.white;
	public Color colorEnd = Color.black;
	public float duration = 1.0f;
	SpriteRenderer sr;
	public Vector3 vb;
	public bool colorBounce;
	public float mx = 12;
	void Awake() {
		sr = GetComponent<SpriteRenderer>();
	}
	void Update() {
		if (colorBounce) {
			float t = Mathf.PingPong(Time.time, duration)/duration;
			sr.color = Color.Lerp(colorStart, colorEnd, t);
			t *=5;
			vb = new Vector3(t+mx, t+mx, t+mx);
			transform.localScale = vb;
		}
	}
}
