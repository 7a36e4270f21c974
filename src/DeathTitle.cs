/*
 * Shows the deathMsg entry indexed by the saved integer "c", which is 0 if unset.
 */
using UnityEngine;

public class DeathTitle : MonoBehaviour {
	
	public string[] deathMsg;

	void Start () {
	int theNum = PlayerPrefs.GetInt("c");
	guiText.text=deathMsg[theNum];
	}
}
