/*
 * Fades a full-screen texture in or out through OnGUI, using toColor as alpha. Open waits
 * delayTime, then fades from opaque to clear and is removed 0.5 s later. Close fades to opaque and
 * is removed then if stop is set. With speed 1 a fade takes about a second.
 */
using UnityEngine;
using System.Collections;

public class EyeCloseOpen : MonoBehaviour

{
	public Texture2D  face;
	
	private float toColor;
	
	public bool open;
	
	public float delayTime;
	
	public bool stop = true;
	
	public float speed = 1;

	void Start ()
	
	{
		if(open) {
			StartCoroutine("Open");
		} else {
			StartCoroutine("Close");
		}
	}
IEnumerator Close() {
		while(true) {
			toColor+=speed*Time.deltaTime;
			yield return null;
			if(toColor > 1)
				break;
		}
	}
	
	IEnumerator Open(){
		toColor = 1;
		yield return new WaitForSeconds(delayTime);
		while(true) {
			toColor-=speed*Time.deltaTime;
			yield return null;
			if(toColor <0)
				break;
		}
	}
	void Update ()

	{
		if(toColor > 1 && stop)
			Destroy(gameObject);
		if(toColor <0)
			Destroy(gameObject, 0.5f);
	}
	
	void OnGUI ()
	
	{
		// Drawn only at normal time scale; a depth of -1000 puts it over other GUI.
		if(Time.timeScale == 1) {
		Color theColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, toColor);
		 	
	  	GUI.color=theColor;
	   				
		GUI.depth=-1000;
	   				
		GUI.DrawTexture(new Rect(0,0,Screen.width + 1,Screen.height), face);}
		
	}
}
