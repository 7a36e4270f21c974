// Stand-ins for the camera image effects of Unity's Standard Assets (Blur, Bloom, CameraMotionBlur,
// NoiseEffect, Vignetting) and PP_Pixelated. Nothing is rendered, so being on or off is all they do.
using UnityEngine;

public class Blur : MonoBehaviour { }
public class Bloom : MonoBehaviour {
	public enum BloomQuality { Cheap, High }
	public BloomQuality quality = BloomQuality.High;
}
public class CameraMotionBlur : MonoBehaviour { }
public class NoiseEffect : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class PP_Pixelated : MonoBehaviour { }
