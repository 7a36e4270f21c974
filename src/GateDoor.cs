/*
 * Opens a door once, by setting MoveRotateScale.move, then switches off its collider and removes
 * this component. It opens when the player comes within 6 units. While the player is within 50 it
 * also runs a check every 0.1 s: four sweep tests look for a layer-30 hit, or a layer-25 object
 * named "_Body" closer than 2. A door whose conDoor is active is removed at Start.
 */
using UnityEngine;

public class GateDoor : MonoBehaviour {

	private float m_timer, timerDuration = 0.1f, dist = 6;
	MoveRotateScale mover;
	Transform player;
	float d;
	public GameObject conDoor;
	// Use this for initialization
	void Start () {
		if (conDoor && conDoor.activeSelf) {
			Destroy(gameObject);
		}
		mover = GetComponent<MoveRotateScale>();
		player = GameObject.Find("_Player").transform;
	}
	void DistanceFromPlayer() {
		d = Vector3.Distance (transform.position, player.position);
		if(d < dist) {
			audio.Play();
			mover.move = true;
			collider.enabled = false;
			StopAllCoroutines();
			Destroy (this);
			enabled = false;
		}
	}
	// Update is called once per frame
	void Update () {
		DistanceFromPlayer ();
		if (m_timer <= 0) {
			if(d < 50) {
				RaycastHit hit;
				// The || stops at the first direction that hits, so hit describes only that sweep.
				if(rigidbody.SweepTest(Vector3.right, out hit, dist) || rigidbody.SweepTest(Vector3.left, out hit, dist) || rigidbody.SweepTest(Vector3.back, out hit, dist) || rigidbody.SweepTest(Vector3.forward, out hit, dist)) {
					if(hit.transform.gameObject.layer==30 || (hit.transform.gameObject.layer==25 && hit.transform.name == "_Body" && hit.distance <2)) {
						audio.Play();
						mover.move = true;
						collider.enabled = false;
						StopAllCoroutines();
						Destroy (this);
						enabled = false;
					}
				}
			}
			m_timer = timerDuration;
		}
		m_timer -= Time.deltaTime;
	}
}
