/*
 * Menu button that shows a highlight renderer while the cursor is over it and, when a click is
 * released over it, plays a click sound and loads the Credits scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class GoToCredits : MonoBehaviour {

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

    /// <summary>
    /// Runs as a coroutine that yields once before loading, and does nothing if the cursor left the
    /// button before the release.
    /// </summary>
    IEnumerator OnMouseUp()
    {
        if (Hovered)
        {
            MenuClick.Play();
            yield return new WaitForSeconds(0.0f);
            SceneManager.LoadScene("Credits", LoadSceneMode.Single);
        }
    }
}
