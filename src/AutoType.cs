/*
 * Types word into this object's GUIText after initDelay, adding one letter every letterPause and
 * playing the attached audio for each letter. After fadeDelay it fades the text material's alpha
 * from 1 to 0 if fadeOut is set. If no Fade exists, fadeThing is instantiated, because the fade
 * step calls Fade.use.
 */
using UnityEngine;
using System.Collections;

public class AutoType : MonoBehaviour
{
	public string word;
	GUIText thisText;
	
	public float letterPause = 0.2f;
	public float fadeDelay = 2.0f;
	public bool fadeOut = true;
	
	public float initDelay = 0;
	
	public GameObject fadeThing;
	
	void Awake () {
		thisText = GetComponent<GUIText>();
		thisText.text = string.Empty;
		
		StartCoroutine("TypeText");
			
		Object obj = FindObjectOfType(typeof(Fade));
 		 if (!obj){
  		  Instantiate (fadeThing);
  		}
	}
	
	IEnumerator TypeText () {
		yield return new WaitForSeconds(initDelay);
		thisText.text = string.Empty;
		foreach (char letter in word.ToCharArray()) {
			thisText.text += letter;
			if(audio){
			audio.Play();
			}
			yield return new WaitForSeconds(letterPause);
		}
		
		yield return new WaitForSeconds(fadeDelay);
		
		if(fadeOut){
			StartCoroutine(Fade.use.Alpha(thisText.material,1,0,1));
		}
	}
}
