using UnityEngine;

/// <summary>While enabled, bobs this transform up and down about its first local position.</summary>
public class Headbobber : MonoBehaviour {

	public float speed = 10f;
	public float height = 0.1f;
	Vector3 start;

	void Awake () {
		start = transform.localPosition;
	}

	void Update () {
		transform.localPosition = start + Vector3.up * Mathf.Sin(Time.time * speed) * height;
	}
}
