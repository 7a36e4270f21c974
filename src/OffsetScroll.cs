/*
 * Animates the texture offset on one material of the attached renderer. It either jumps to a
 * random offset every frame or scrolls steadily by xSpeed and ySpeed per second, and can apply a
 * one-time tint in Awake.
 */
using UnityEngine;

public class OffsetScroll : MonoBehaviour {
	
	public int matIndex;
	Renderer thisRenderer;
	Vector2 newSet = Vector2.zero;
	public float xSpeed = 1.0f;
	public float ySpeed = 1.0f;
	public string texName = "_MainTex";
	public bool randomOffset;
	public bool changeColor;
	public Color newColor = Color.white;



	void Awake () {
		thisRenderer = renderer;
		if (changeColor){
			thisRenderer.materials[matIndex].color = newColor;
		}

	}
	// Update is called once per frame
	void Update () {
		if (randomOffset){
			thisRenderer.materials[matIndex].mainTextureOffset = new Vector2(Random.value, Random.value);
		}
		else{
			newSet.y += Time.deltaTime * ySpeed;
			newSet.x += Time.deltaTime * xSpeed;
			thisRenderer.materials[matIndex].SetTextureOffset(texName, newSet);
		}		
	}
}
