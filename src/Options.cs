/*
 * Runs the in-game pause menu: opening it slows time, pauses audio, unlocks the cursor and blurs
 * the view, and it draws controls for mouse inversion, look sensitivity, post-processing level and
 * volume. The settings live in static fields so they outlast scene loads, and Update pushes them
 * into vp_FPCamera and AudioListener every frame. The post-processing slider picks Low, Medium or
 * High through SendMessage. Those methods toggle the image effects found on the WeaponCamera
 * object and set the matching quality level. OnGUI re-centres the controls on each call from base
 * rectangles saved in Awake.
 */
using UnityEngine;


public class Options : MonoBehaviour {

	public static float hSliderValue = 5.0f;
	static bool toggleBool;
	
	public static float difficulty = 1;
	static float qLevel = 1;
	static float mute = 1;
	public Rect labelRect;
	public Rect sliderRect;
	public Rect toggleRect;
	public Rect toggleRect2;
	public Rect sliderRect2;
	public Rect sliderRect3;
	public Rect sliderRect4;
	public Rect sliderRect5;
	/// <summary>
	/// Unchanged copies of the inspector rects. OnGUI adds its offsets to these, so positions never
	/// accumulate between calls.
	/// </summary>
	Rect labelRect_;
	Rect sliderRect_;
	Rect toggleRect_;
	Rect toggleRect2_;
	Rect sliderRect2_;
	Rect sliderRect3_;
	Rect sliderRect4_;
	Rect sliderRect5_;
	public Rect buttonRect;
	public Rect buttonRect2;
	public bool show = false;
	int scrResH;
	int scrResW;
	/// <summary>
	/// When above zero, this replaces the volume slider's value as the listener volume.
	/// </summary>
	public static float deaf;
	
	public vp_FPCamera cam;
	
	Rect resRect;

	
	public string resStringx;
	public string resStringy;

	Rect resRect2;
	Rect resRect3;
	
	Resolution[] resolutions;
	public GUITexture blackThing;


	string theText;
	string themode;
	string theQLevel;
	
	public GUIContent content;
	int xx;
	int yy;
	
	float resValue = 0f;
	int selRes = 0;
	public GUISkin skin;

	public Blur backgroundBlur;
	public GUITexture crosshair;
	public GameObject quitLabel;
	Camera mainCamera;
	

	public GameObject interactText;
	public GameObject weaponCamera;

	public Bloom bloom;
	public CameraMotionBlur camBlur;
	public NoiseEffect noise;
	public PP_Pixelated pxl;
	public Vignetting vig;

	public float heightMod = 3.5f;

	void Awake(){

		labelRect_ = labelRect;
		sliderRect_ = sliderRect;
		toggleRect_ = toggleRect;
		toggleRect2_ = toggleRect2;
		sliderRect2_ = sliderRect2;
		sliderRect3_ = sliderRect3;
		sliderRect4_ = sliderRect4;
		sliderRect5_ = sliderRect5;
	
		mainCamera = Camera.main;

		// The && chain only resizes when neither dimension matches the 1024x640 that is set.
		if (Screen.fullScreen && Screen.width != 1024 && Screen.height != 640 && !Application.isWebPlayer){
			Screen.SetResolution(1024, 640, true);
		}
	}

	// Use this for initialization
	void Start () {
	

		AudioListener.pause = false; 
		cam = mainCamera.GetComponentInChildren<vp_FPCamera>();

		GameObject camObj = GameObject.Find("WeaponCamera");

		// These lookups replace any effect references assigned in the inspector.
		camBlur = camObj.GetComponent<CameraMotionBlur>();
		pxl = camObj.GetComponent<PP_Pixelated>();
		bloom = camObj.GetComponent<Bloom>();
		backgroundBlur = camObj.GetComponent<Blur>();
		noise = camObj.GetComponent<NoiseEffect>();
		vig = camObj.GetComponent<Vignetting>();
		backgroundBlur.enabled = false;


		// Applies the stored level at start. Because qLevel is static, a level chosen before a
		// scene load is restored here.
		switch ((int)qLevel){
		case 0:
			theQLevel = "None";
			SendMessage("Low");
			break;
		case 1:
			theQLevel = "Some";
			SendMessage("Medium");
			break;
		case 2:
			theQLevel = "All";
			SendMessage("High");
			break;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		vp_FPCamera.invert = toggleBool;
		vp_FPCamera.MouseSensitivity2 = new Vector2(hSliderValue, hSliderValue);

		// Rounding snaps the float sliders to whole steps; for example, a qLevel dragged to 1.6
		// becomes 2.
		difficulty = Mathf.Round(difficulty);
		resValue = Mathf.Round(resValue);
		qLevel = Mathf.Round(qLevel);

		if (deaf <= 0){
			AudioListener.volume = mute;
		}
		else{
			AudioListener.volume = deaf;
		}

		// && binds tighter than ||, so Tab always toggles the menu, while Escape toggles it only
		// outside the editor.
		if (Input.GetKeyDown(KeyCode.Tab) || (Input.GetKeyDown(KeyCode.Escape)) && !Application.isEditor) {
			show = !show;
			if (!show){Screen.lockCursor = true;}
		}
		
		if (Input.GetKeyDown(KeyCode.N) && show){
			show = false;
			Time.timeScale = 1;
			Screen.lockCursor = true;
		}

		if (Input.GetKeyDown(KeyCode.Y) && show){
			show = false;
			Time.timeScale = 1;
			// Removes the camera's parent object and this menu before loading Title. The return
			// skips the rest of Update for this frame.
			Destroy(Camera.main.transform.parent.gameObject);
			Destroy(gameObject);
			Application.LoadLevel("Title");
			return;
		}

		// Forces the menu open whenever the cursor is unlocked, once 0.1 s of the level has
		// passed, or 1 s in the web player.
		if ((!Screen.lockCursor && Time.timeSinceLevelLoad > 0.1f && !Application.isWebPlayer) || (!Screen.lockCursor && Time.timeSinceLevelLoad > 1f && Application.isWebPlayer)){
			if (!Application.isEditor){ //DISABLE IN EDITOR
				show = true;
			}
		}

		

		if (show){
			
			
			// Time is slowed to 0.00001 of normal rather than stopped.
			Time.timeScale = 0.00001f;
			
			if(blackThing){	
				blackThing.enabled = true;
			}


			backgroundBlur.enabled = true;

			

			crosshair.enabled = false;
			
			quitLabel.SetActive(true);
			interactText.SetActive(false);

			AudioListener.pause = true; 
			
			Screen.lockCursor = false;
			
			if (weaponCamera){
				weaponCamera.camera.enabled = false;
			}


		}
		else{

			Time.timeScale = 1;
			
			if(blackThing){	
				blackThing.enabled = false;
			}

			backgroundBlur.enabled = false;


			
			crosshair.enabled = true;
			
			quitLabel.SetActive(false);
			AudioListener.pause = false;
			
			Screen.lockCursor = true;
			
			if (weaponCamera){
				weaponCamera.camera.enabled = true;
			}


			if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2)){
				Screen.lockCursor = true;
			}
		}

		// This runs after the show branch, so a field of view below 40 hides the crosshair even
		// though that branch just enabled it.
		if (mainCamera.fieldOfView < 40){
			crosshair.enabled = false;
		}

	}
	void OnGUI(){
		
		
		if (!show) return;
		
		GUI.skin = skin;

	
		// While Tab or Escape is held, focus moves to a control named "null". None of the controls
		// here carry that name, so keyboard focus leaves the sliders.
		if (Input.GetKey(KeyCode.Tab) || (Input.GetKey(KeyCode.Escape))) { 
			GUI.FocusControl("null");
		}		


	
		toggleBool = GUI.Toggle (toggleRect, toggleBool, " Invert Mouse Y-Axis");

		GUI.Label (labelRect, "  Look Sensitivity");
		
		hSliderValue = GUI.HorizontalSlider (sliderRect, hSliderValue, 1, 12);
		
		
		// This runs on every GUI event, so the effects and quality level are reapplied on each
		// call, not only when the slider moves.
		switch ((int)qLevel){
		case 0:
			theQLevel = "None";
			SendMessage("Low");
			break;
		case 1:
			theQLevel = "Some";
			SendMessage("Medium");
			break;
		case 2:
			theQLevel = "All";
			SendMessage("High");
			break;
		}
		GUI.Label(new Rect(toggleRect2.x, sliderRect4.y-25, 300, 30), "Post-Processing: " + theQLevel);
		qLevel = GUI.HorizontalSlider(sliderRect4, qLevel, 0, 2);
		
		
		GUI.Label(new Rect(sliderRect2.x, sliderRect2.y - 25, 150, 30), "Sound Volume");
		mute = GUI.HorizontalSlider(sliderRect2, mute, 0f, 1f);		
		
		
		//Fullscreen Button
		buttonRect.x = Screen.width - 150;
		buttonRect.y = 25;
		theText = "Fullscreen";

		// Only one of Fullscreen or Windowed is drawn, both in buttonRect 150 px from the right
		// edge, and either button sets 1024x640.
		if (!Screen.fullScreen && GUI.Button(buttonRect, theText)){
			GUI.FocusControl("null");
			if (!Screen.fullScreen){
				Screen.SetResolution(1024, 640, true);
			}
		} 
		
		//Windowed Button
		if (Screen.fullScreen){			
			resRect3 = buttonRect;	
			if (GUI.Button(resRect3, "Windowed")){
				Screen.SetResolution(1024, 640, false);
			}
			GUI.FocusControl("null");
		}
		

		
		
		//Back Button
		Rect backRect = buttonRect;
		backRect.width = buttonRect.width + 16;
		backRect.x = (Screen.width / 2) - (backRect.width / 2);
		backRect.y = 25;
		
		
		buttonRect2.x = 50;
		buttonRect2.y = 25;
		

		if (GUI.Button(buttonRect2, "Resume")){
			
			
			Time.timeScale = 1;
			
			Screen.lockCursor = true;

			GUI.FocusControl("null");

			show = false;
			
		}

		// For example, with Screen.height 640 and heightMod 3.5, each control sits 182.9 px below
		// its saved y.
		labelRect.y = (Screen.height / heightMod) + labelRect_.y;
		sliderRect.y = (Screen.height / heightMod) + sliderRect_.y;
		toggleRect.y = (Screen.height / heightMod) + toggleRect_.y;
		toggleRect2.y = (Screen.height / heightMod) + toggleRect2_.y;
		sliderRect2.y = (Screen.height / heightMod) + sliderRect2_.y;
		sliderRect3.y = (Screen.height / heightMod) + sliderRect3_.y;
		sliderRect4.y = (Screen.height / heightMod) + sliderRect4_.y;
		sliderRect5.y = (Screen.height / heightMod) + sliderRect5_.y;

		// Screen.width / 2 is integer division, so a 1025 px screen centres on 512. The toggle is
		// shifted a further 10 px right.
		labelRect.x = (Screen.width / 2) - (labelRect.width / 2);
		sliderRect.x = (Screen.width / 2) - (sliderRect.width / 2);
		toggleRect.x = (Screen.width / 2) - (toggleRect.width / 2) + 10;
		toggleRect2.x = (Screen.width / 2) - (toggleRect2.width / 2);
		sliderRect2.x = (Screen.width / 2) - (sliderRect2.width / 2);
		sliderRect3.x = (Screen.width / 2) - (sliderRect3.width / 2);
		sliderRect4.x = (Screen.width / 2) - (sliderRect4.width / 2);
		sliderRect5.x = (Screen.width / 2) - (sliderRect5.width / 2);
	}

	/// <summary>
	/// Low turns off bloom, vignetting, motion blur, noise and pixelation and selects quality level
	/// 0.
	/// </summary>
	void Low (){
		bloom.enabled = false;
		vig.enabled = false;
		bloom.quality = Bloom.BloomQuality.Cheap;
		camBlur.enabled = false;
		noise.enabled = false;
		pxl.enabled = false;	
		QualitySettings.SetQualityLevel(0);
	}
	void Medium (){
		bloom.enabled = true;
		vig.enabled = true;
		bloom.quality = Bloom.BloomQuality.Cheap;
		camBlur.enabled = false;
		noise.enabled = true;
		pxl.enabled = true;
		QualitySettings.SetQualityLevel(1);
	}
	/// <summary>
	/// High is the only level that enables motion blur and high-quality bloom.
	/// </summary>
	void High (){
		bloom.enabled = true;
		vig.enabled = true;
		bloom.quality = Bloom.BloomQuality.High;
		camBlur.enabled = true;
		noise.enabled = true;
		pxl.enabled = true;	
		QualitySettings.SetQualityLevel(2);
	}
}
