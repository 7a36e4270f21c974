/*
 * Each frame a ray from the main camera's forward axis shows the interact prompt while an object
 * tagged Interact lies within rayDistance. Pressing F casts again and, on an Interact hit, sends a
 * message named after that object to this GameObject's own components. The crosshair's visibility
 * is then set from the prompt and the cursor lock.
 */
using UnityEngine;

public class Action : MonoBehaviour {
	public Texture2D white;
	
	//for rays
	private Camera cam;
	private RaycastHit hit;
	private RaycastHit hit2;
	
	//for text
	public GameObject interactText;
	public GameObject crosshair;
	
	//values
	public float rayDistance=3;
	
	void Start () {
		cam =	Camera.main.camera;
	}
	
	void Update () {
		Ray ray2 = new Ray(cam.transform.position,cam.transform.forward);
		if(Physics.Raycast(ray2,out hit2,rayDistance,LayerMaskHelper.EverythingBut(new int[]{25,11,30}))){
			if(hit2.transform.tag == "Interact"){
				OnMouseOver ();
			}
			// Tags other than Interact and Untagged leave the prompt as it was on the previous
			// frame.
			if(hit2.transform.tag == "Untagged"){
				interactText.SetActive(false);
			}
		}else{
		interactText.SetActive(false);
		}
		
		if(Input.GetKeyDown(KeyCode.F)){
			Ray ray = new Ray(cam.transform.position,cam.transform.forward);
			if(Physics.Raycast(ray,out hit,rayDistance,LayerMaskHelper.EverythingBut(new int[]{2,11,30}))){
				//this is for setting interactables and turning interactables on/off
				if(hit.transform.tag == "Interact"){
					// The handler that runs is the one whose name matches the hit object's name,
					// so renaming an interactable changes which method is called.
					SendMessage(hit.transform.name, hit.transform.gameObject);
				} 
			}
		}
		
		ManageCrosshair();
	}
	
	void ManageCrosshair(){
		if(interactText.activeSelf || !Screen.lockCursor){
			crosshair.SetActive(false);
		}else{
			crosshair.SetActive(true);
		}
	}
	
	void OnMouseOver(){
		// The prompt is only shown at normal time scale, so it stays hidden while time is slowed
		// or stopped.
		if(Time.timeScale == 1){
			interactText.SetActive(true);
		}
	}
}
