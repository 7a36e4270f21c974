using UnityEngine;
using System.Collections;

public class DestructFade : MonoBehaviour {

    public float fadeSpeed = 2f, fadeDelay;
    Color colorEnd = Color.clear;
    public float destructDelay = 5.0f;
    bool fade;
    public bool destructImmediate;
    Renderer thisRenderer;
    Shader theShader;
    public Texture alt;
    public bool isHurt;

    /// <summary>
    /// Waits fadeDelay, then fades, and destroys the object destructDelay seconds after the fade
    /// starts.
    /// </summary>
    IEnumerator Start () {	
	if (destructImmediate) Destroy(gameObject);
	thisRenderer = renderer;
    // The cutout shader lets lowered alpha hide pixels.
    theShader = Shader.Find("Transparent/Cutout/Diffuse");
	yield return new WaitForSeconds(fadeDelay);
	fade = true;
	Destroy(gameObject, destructDelay);
	}

	void Update () {
	if (!thisRenderer) return;
	if (fade) {
		foreach (Material m in thisRenderer.materials)
		{
		m.shader = theShader;
		// Each material eases toward clear from its own colour. With fadeSpeed 2 at
		// 60 fps, it moves about 3% per frame.
		m.color = Color.Lerp(m.color, colorEnd, (Time.deltaTime * fadeSpeed));	
		}
		
		}
	
	}
}
