/*
Destroys the Gameobject that this is attached to when the player is far away.
*/

using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys mainBody when too far, too high or low, or unseen. It checks every 2 s, but only after
/// delay seconds.
/// </summary>
public class DistanceDestruct : MonoBehaviour {
	
	Transform other;
	float dist; // These are used to measure distance.
	Renderer thisRenderer;
	Transform thisTransform; // Used to cache the Renderer and Transform components
	float hDiff;
	float timerDuration = 2.0f;
	float m_timer;
	public GameObject mainBody;
	bool goAhead;
	public float maxDist = 100.0f, maxHdiff = 15.0f; // What is the max distance until the object is destroyed? What is the max height distance?
	public bool isVisible = true;
	public float delay = 60.0f;
	public string playerName = "_Player";
	
	IEnumerator Start ()
	{

		GameObject go = GameObject.Find(playerName); // Finds the player
		if (go == null) // If it doesn't exist, destroy script.
		{
		Destroy(this);
		yield break;
		}
		else other = go.transform;
		
		// With no mainBody set, this object itself is destroyed.
		if (!mainBody) mainBody = gameObject;
		thisRenderer = renderer; // caches the renderer and Transform
		thisTransform = transform;
		
		// Grace period: nothing is destroyed during the first delay seconds (60 by default).
		yield return new WaitForSeconds(delay);
		goAhead = true;
		
	}
	
	void Update () {
		
		if (m_timer <= 0.0f)
		{
			
			dist = Vector3.Distance(other.position, thisTransform.position);// Measure distance here.
			hDiff = Mathf.Abs(other.position.y - thisTransform.position.y);
			
			// Any single condition is enough.
			if (hDiff > maxHdiff || dist > maxDist || !isVisible)
			{
				if (goAhead) Destroy(mainBody);
			}
			
			m_timer = timerDuration;
		}
		
		m_timer -= Time.deltaTime;
	}
	
	/// <summary>
	/// Unity calls this only when no camera renders this object's renderer.
	/// </summary>
	void OnBecameInvisible (){
	isVisible = false;
	}
	
	void OnBecameVisible (){
	isVisible = true;
	}
}
