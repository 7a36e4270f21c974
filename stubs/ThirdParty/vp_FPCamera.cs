// Stand-in for the first-person camera of the UFPS package: only the settings the game sets.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour {
	public static bool invert;
	public static Vector2 MouseSensitivity2;
}
