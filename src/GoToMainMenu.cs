/*
 * Menu button that swaps its normal renderer for a highlight one on hover and, on a release over
 * it, plays a click sound and loads the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class GoToMainMenu : MonoBehaviour {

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
    /// The Hovered check means a click started here but released elsewhere is ignored, and the
    /// coroutine yields once before the load.
    /// </summary>
    IEnumerator OnMouseUp()
    {
        if (Hovered)
        {
            MenuClick.Play();
            yield return new WaitForSeconds(0.0f);
            SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
        }
    }
}
