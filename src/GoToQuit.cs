/*
 * Menu button that shows a highlight renderer on hover and, when a click is released over it,
 * plays a click sound and quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class GoToQuit : MonoBehaviour {

    bool Hovered;

    public Renderer rendNormal;
    public Renderer newSprite;

    public AudioSource MenuClick;

    // Use this for initialization
    void Start () {
        MenuClick = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnMouseEnter()
    {
        Hovered = true;
        rendNormal.enabled = false;
        newSprite.enabled = true;
    }

    void OnMouseExit()
    {
        Hovered = false;
        rendNormal.enabled = true;
        newSprite.enabled = false;
    }

    IEnumerator OnMouseUp()
    {
        if (Hovered)
        {
            MenuClick.Play();
            yield return new WaitForSeconds(0.0f);
            // Application.Quit has no effect while running inside the Unity editor.
            Application.Quit();
        }
    }
}
