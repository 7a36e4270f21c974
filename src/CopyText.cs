/*
 * Copies the parent's GUIText text and font size onto this object's own GUIText every frame, drawn
 * in black.
 */
using UnityEngine;

public class CopyText : MonoBehaviour {
	
	GUIText parentText;
	GUIText thisGUI;

	void Start () {
		parentText = transform.parent.GetComponent<GUIText>();
		thisGUI = guiText;
		thisGUI.material.color = Color.black;
	}

	void Update () {
		thisGUI.text = parentText.text;
		thisGUI.fontSize = parentText.fontSize;
	}
}
