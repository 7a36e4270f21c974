/*
 * On Awake, sets the speed of every animation state on this object's Animation to newSpeed.
 */
using UnityEngine;

public class ChangeAnimSpeed : MonoBehaviour
{
	public float newSpeed = 0.5f;
	
	void Awake () {
		foreach (AnimationState state in animation) {
			state.speed = newSpeed;
		}
	}
}
