using UnityEngine;

public class CycleImages : MonoBehaviour {

	// The texture array and index of material to be updated.
	public Texture2D[] frames;
	/// <summary>
	/// Must be a valid index into renderer.materials, and frames must not be empty.
	/// </summary>
	public int matIndex;
	// Frames per second to update at
	public float framesPerSecond = 10.0f;
		
	/// <summary>
	/// At 10 fps with 4 frames, Time.time 1.25 gives 12.5 % 4 = 0.5, which shows frame 0.
	/// </summary>
	void Update () {
											
		// Get the elapsed time scaled by the frame rate
		float timeSec = (Time.time * framesPerSecond);		
        // Wrap by the number of frames to get
        // the current frame number
        timeSec %= frames.Length;				
		// Set the texture of the material
		renderer.materials[matIndex].mainTexture = frames[(int)timeSec];		
	
	}
}
