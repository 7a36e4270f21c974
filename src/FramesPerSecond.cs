using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
    public Font thisFont;
    public float updateInterval = 0.5f; // How often (in seconds) we should update the framerate display
	private float accum;
    private int frames;
    private float timeleft; // How long we have until we should update again
	public bool show;
    
	void Awake()
   {
    	// if there's no guiText component attached, make one because it's needed for the script to work
		if(!guiText) {
    		gameObject.AddComponent<GUIText>();
			if (thisFont)
		   		guiText.font = thisFont;
			guiText.fontSize = 24;
		}
    	timeleft = updateInterval;
    	guiText.anchor = TextAnchor.LowerRight;
    	// GUIText positions are viewport fractions, so this is the top-right corner.
    	transform.position = new Vector3(0.99f, 0.99f, transform.position.z);
    	transform.name = "FPSCounter";
    }
	
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Alpha0)) {
			show=!show;
		}
		// Key 0 toggles the counter. While hidden, the text is cleared and nothing accumulates.
		if(show) {
	        // Update FPS calculations
	        timeleft -= Time.deltaTime;
	        // Each frame adds its instantaneous rate scaled by timeScale, averaged over one
	        // interval.
	        accum += Time.timeScale/Time.deltaTime;
	        ++frames;
	
	        // Check if it's time to update the GUIText
	        if (timeleft <= 0.0)
	        {
		        float fps = accum / frames;
		    	string format = System.String.Format("{0:F0}",fps);
		    	int j;
				int.TryParse(format, out j);
		    	// Readings of 200 or more keep the previous text.
		    	if(show && j < 200) {
                guiText.text = format;
				}
		    	if(fps < 10)
		   	    	guiText.color = Color.red;
		    	else if(fps < 30)
		   	    	guiText.color = Color.yellow;
		    	else
		    	     guiText.color = Color.green;
		    	timeleft = updateInterval;
		    	accum = 0.0f;
		    	frames = 0;
   			}
		} else {
			guiText.text="";
		}
    }
}
