/*
 * Makes GUI text or texture objects act as menu buttons whose action depends on the object's name.
 * Hovering applies c[0] and the font size fSize[1]. Leaving restores c[1] and fSize[0] unless
 * stayColor is set. Clicking loads a scene or quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : MonoBehaviour
{
    public bool stayColor;
    public int[] fSize;

    public Color[] c;
    public GUIText t;
    public GameObject f;

    public bool fixme;

    Vector3 centre = new Vector3(.5f, .5f, 1f);

    static Dictionary<string, int> ds;

    void Start()
    {
        // Quit is removed when running in the web player.
        if (transform.name == "Quit" && Application.isWebPlayer)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // The cursor is unlocked on every frame while a menu object is active.
        Screen.lockCursor = false;
        if (transform.name == "Quit" && Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

        // Screens taller than 640 pixels get a slightly larger x offset.
        if (fixme)
        {
            if (Screen.height > 640)
            {
                transform.localPosition = new Vector3(.175f, -.15f, 0);
            }
            else
                transform.localPosition = new Vector3(.15f, -.15f, 0);
        }
    }


    void OnMouseOver()
    {
        // Text already reading Loading is not rehighlighted.
        if (guiText && guiText.text != "Loading")
        {
            guiText.color = c[0];
            guiText.fontSize = fSize[1];
        }
        else if (guiTexture)
        {
            guiTexture.color = c[0];
        }
    }

    void OnMouseDown()
    {
        // Names without a case do nothing on click.
        switch (transform.name)
        {
            case "Play":
                f.SetActive(false); 
                // stayColor keeps OnMouseExit from restoring the colors while the level loads.
                stayColor = true;
                t.text = "Loading";
                t.pixelOffset = new Vector2(0, 220);
                if(guiTexture)
                    guiTexture.enabled = false;
                Application.LoadLevel("Roguelike");
                break;
            // Retry turns this text into a centred Loading label and hides t, the parent's text
            // and f before loading.
            case "Retry":
                guiText.text = "Loading";
                guiText.color = c[1];
                guiText.fontSize = 45;
                // The viewport's centre, so Loading appears mid-screen.
                transform.position = centre;
                t.enabled = false;
                transform.parent.guiText.enabled = false;
                if (f)
                    f.SetActive(false);
                Application.LoadLevel("Roguelike");
                break;
            case "Home":
                Application.LoadLevel("Title");
                break;
            case "Quit":
                Application.Quit();
                break;
            case "Story":
                Application.LoadLevel("Intro");
                break;
            case "Controls":
                Application.LoadLevel("Controls");
                break;
        }
    }

    void OnMouseExit()
    {
        if (!stayColor)
        {
            if (guiText)
            {
                guiText.color = c[1];
                guiText.fontSize = fSize[0];
            }
            else if (guiTexture)
            {
                guiTexture.color = c[1];
            }
        }
    }
}
