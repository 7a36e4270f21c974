/*
Disable By Distance 2.0

A simple script that disables the renderer depending on the distance from the player.
To make it as efficient as possible, it only checks every 0.4 seconds.
*/

using UnityEngine;

/// <summary>
/// Checks about every 0.4 s. Distance toggles the renderer, and height difference toggles shadows
/// and the renderer.
/// </summary>
public class DisableByDistance : MonoBehaviour {

	public float maxDist = 100.0f, maxHdiff = 20.0f; // What is the max distance that the mesh can be until it is disabled? What is the max height distance?
	public bool shadowCheck = true, distanceDisable = true, heightDisable = true, behindDoor; // Should the script check the height of the player to see if it should stop shadows or disable the mesh?
	private Transform other;
	private float dist; // These are used to measure distance.
	private Renderer thisRenderer;
	private Transform thisTransform; // Used to cache the Renderer and Transform components
	private float hDiff;
	float timerDuration = 0.4f;
	float m_timer;
	bool isEnable; // Used for height disable, determines if it should enable itself again or not.


	void Awake ()
	{
	// behindDoor replaces any inspector maxDist with 25.
	if (behindDoor) maxDist = 25.0f;
	if (!renderer) // Is there a renderer? If not, destroy script.
	{
	Destroy(this);
	return;
	}

		// Needs an object named "_Player" at Awake. Without one, the script removes itself.
		GameObject go = GameObject.Find("_Player"); // Finds the player
		if (go == null) // If it doesn't exist, destroy script.
		{
		Destroy(this);
		return;
		}		
		other = go.transform;

		thisRenderer = renderer; // caches the renderer and Transform
		thisTransform = transform;		

	}

	void Update ()
	{

	if (m_timer <= 0.0f)
	{
	
	if (distanceDisable)
	{
	dist = Vector3.Distance(other.position, thisTransform.position); // Measure distance here.

	if (dist <= maxDist && !thisRenderer.enabled) // If it is close enough, enable renderer
	{
    thisRenderer.enabled = true;
	// isEnable records that the distance check last turned the renderer on. The height check
	// re-enables only then, and isEnable starts false.
	isEnable = true;
	}
	else if (dist > maxDist && thisRenderer.enabled)  // If it is far enough, disable renderer.
	{
	thisRenderer.enabled = false;
	isEnable = false;
	}
	}
	if (shadowCheck || heightDisable)
	{
	// Check the height to see if the renderer should stop casting shadows or simply turn off for awhile.
	hDiff = Mathf.Abs(other.position.y - thisTransform.position.y);
	if (shadowCheck)
	{
	// A height difference exactly equal to maxHdiff leaves shadows unchanged.
	if (hDiff > maxHdiff && thisRenderer.castShadows)
	{
	thisRenderer.castShadows = false;
	}
	else if (hDiff  < maxHdiff && !thisRenderer.castShadows)
	{
	thisRenderer.castShadows = true;
	}
	}
	if (heightDisable)
	{
	if (hDiff > maxHdiff && thisRenderer.enabled)
	thisRenderer.enabled = false;
	// Strict comparisons mean exactly maxHdiff keeps the current state.
	if (hDiff < maxHdiff && !thisRenderer.enabled && isEnable)
	{
	thisRenderer.enabled = true;
	}	
	}
	}
    // m_timer starts at 0, so the first check runs on the first frame.
    m_timer = timerDuration;
	}
	m_timer -= Time.deltaTime;

	}
}
