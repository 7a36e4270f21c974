/*
 * Lets the player pick a class from a menu: keys 1 to 4 or a click send a class name as a message
 * to the grandparent object, then hide the parent menu, lock the cursor, blacken the camera
 * background and disable this component. Hovering swaps this option's bio into a shared text.
 */
using UnityEngine;

public class ChooseClass : MonoBehaviour {
	
	public string thisClass;
	string oText;
	public GUIText classBio;
	public string bio;
	void Awake () {	
	// Saved before any hover so OnMouseExit can put the original text back.
	oText = classBio.text;
	}
	
	void Update () {
	if (!transform.parent.gameObject.activeSelf) this.enabled = false;
	if (Input.GetKeyDown(KeyCode.Alpha1)){ transform.parent.transform.parent.SendMessage("Thief"); transform.parent.gameObject.SetActive(false); Screen.lockCursor = true; Camera.main.backgroundColor = Color.black; this.enabled = false; }
	
	else if (Input.GetKeyDown(KeyCode.Alpha2)){ transform.parent.transform.parent.SendMessage("Archer"); transform.parent.gameObject.SetActive(false); Screen.lockCursor = true; Camera.main.backgroundColor = Color.black; this.enabled = false; }
	
	else if (Input.GetKeyDown(KeyCode.Alpha3)){ transform.parent.transform.parent.SendMessage("Barbarian"); transform.parent.gameObject.SetActive(false); Screen.lockCursor = true; Camera.main.backgroundColor = Color.black; this.enabled = false; }
	
	else if (Input.GetKeyDown(KeyCode.Alpha4)){ transform.parent.transform.parent.SendMessage("Witch"); transform.parent.gameObject.SetActive(false); Screen.lockCursor = true; Camera.main.backgroundColor = Color.black; this.enabled = false; }
	}
	
	/// <summary>
	/// thisClass must name a method on the grandparent, because SendMessage calls it by name.
	/// </summary>
	void OnMouseDown (){ transform.parent.transform.parent.SendMessage(thisClass); transform.parent.gameObject.SetActive(false); Screen.lockCursor = true; Camera.main.backgroundColor = Color.black; this.enabled = false; }
	
	void OnMouseOver () {
	classBio.text = bio;
	}
	
	void OnMouseExit () {
	classBio.text = oText;
	}
}
