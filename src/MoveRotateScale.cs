/*
 * Eases an object's local position, rotation and scale toward target values, or back to the values
 * it had at Awake, and can also scroll it upward as an intro that ends in the Title scene. Each of
 * the three channels runs only while its can* flag is set. Its move, rotate or scale flag picks
 * the goal: true heads for toPos, toRot or toScale, false returns to the captured start. Other
 * code only flips these public flags, and FixedUpdate does the stepping.
 */
using UnityEngine;

public class MoveRotateScale : MonoBehaviour {

	public bool move;
	public bool canMove;
	public bool intro;

	public bool rotate;
	public bool canRotate;

	public bool scale;
	public bool canScale;

	public Vector3 toPos;
	public Vector3 toRot;
	public Vector3 toScale;

	/// <summary>
	/// Start values captured once in Awake; a false flag eases the object back to these.
	/// </summary>
	Vector3 fromPos;
	Vector3 fromScale;
	Quaternion fromRot;

	Transform thisTransform;
	public float speed = 0.5f;
	/// <summary>
	/// SmoothDamp's running velocity is shared by the outward and return moves, so flipping move
	/// carries the current speed into the new direction.
	/// </summary>
	Vector3 velocity = Vector3.zero;
	public float maxThreshold = 0.001f;

	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		fromPos = thisTransform.localPosition;
		fromRot = Quaternion.Euler(thisTransform.localEulerAngles);
		fromScale = thisTransform.localScale;
	}


	void Update(){

		if (intro){
			// World position rises by speed units per second; Title loads once the local height
			// passes 3280 or a skip key is pressed.
			thisTransform.position += Vector3.up * (speed * Time.deltaTime);
			if (thisTransform.localPosition.y > 3280 || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)){
				Application.LoadLevel("Title");
			}
		}

	}

	void FixedUpdate () {
		
		if (canMove){

			if (move){
				
				// The squared distance is compared to 3·maxThreshold², so with the default 0.001
				// the move stops within about 0.0017 units. Here speed acts as SmoothDamp's smooth
				// time in seconds.
				if ((toPos - thisTransform.localPosition).sqrMagnitude >= (Vector3.one * maxThreshold).sqrMagnitude){
					thisTransform.localPosition = Vector3.SmoothDamp(thisTransform.localPosition, toPos, ref velocity, speed);
				}
			}
			
			if (!move){
				
				if ((fromPos - thisTransform.localPosition).sqrMagnitude >= (Vector3.one * maxThreshold).sqrMagnitude){
					thisTransform.localPosition = Vector3.SmoothDamp(thisTransform.localPosition, fromPos, ref velocity, speed);
				}
			}
		}


		if (canRotate){
			
			if (rotate){
				
				// The angle in degrees is compared to the same 3·maxThreshold² value, which is
				// 0.000003 with the default.
				if (Quaternion.Angle(thisTransform.localRotation, Quaternion.Euler(toRot)) >= (Vector3.one * maxThreshold).sqrMagnitude){
					thisTransform.localRotation = Quaternion.Lerp(thisTransform.localRotation, Quaternion.Euler(toRot), speed * Time.deltaTime);
				}
			}
			
			if (!rotate){
				
				if (Quaternion.Angle(thisTransform.localRotation, fromRot) >= (Vector3.one * maxThreshold).sqrMagnitude){				
					thisTransform.localRotation = Quaternion.Lerp(thisTransform.localRotation, fromRot, speed * Time.deltaTime);
				}
			}
		}

		if (canScale){
			
			if (scale){
				
				if ((toScale - thisTransform.localScale).sqrMagnitude >= (Vector3.one * maxThreshold).sqrMagnitude){
					// Scale and rotation use a fixed fraction per step, speed times the step time,
					// so each step closes the same share of the remaining gap.
					thisTransform.localScale = Vector3.Lerp(thisTransform.localScale, toScale, speed * Time.deltaTime); 
				}
			}
			
			if (!scale){
				
				if ((fromScale - thisTransform.localScale).sqrMagnitude >= (Vector3.one * maxThreshold).sqrMagnitude){			
					thisTransform.localScale = Vector3.Lerp(thisTransform.localScale, fromScale, speed * Time.deltaTime);
				}
			}
		}
	}
}
