/*
 * Every checkInterval seconds, switches its former parent on or off by its distance to the player
 * object found by name.
 */
using UnityEngine;

public class Disabler : MonoBehaviour {
	
	public float checkInterval = 0.5f;
	public Transform thing;
	Transform player;
	public string playerName = "_Player";
	float dist;
	public float maxDist = 50.0f;
	float m_timer;

	void Awake () {
		player = GameObject.Find(playerName).transform;
		thing = transform.parent;
		// Unparenting keeps this object active while thing is off, so Update can still switch it
		// back on.
		transform.parent = null;
	}
	
	void Update () {

	if (m_timer <= 0.0f)
	{
	dist=Vector3.Distance(thing.position, player.position);
	// At exactly maxDist neither branch runs, so the state stays as it was.
	if (dist > maxDist && thing.gameObject.activeSelf) thing.gameObject.SetActive(false);
	else if (dist < maxDist && !thing.gameObject.activeSelf) thing.gameObject.SetActive(true);
		
	m_timer = checkInterval;	
	}
	m_timer -= Time.deltaTime;
		
	}
}
