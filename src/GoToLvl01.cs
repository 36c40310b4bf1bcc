/*
 * Menu button that, when a click is released while the cursor is over it, plays a click sound and
 * loads the next scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class GoToLvl01 : MonoBehaviour {

    bool Hovered;

    public AudioSource MenuClick;

    // Use this for initialization
    void Start () {
        // Replaces any inspector value with the first AudioSource on the object.
        MenuClick = GetComponent<AudioSource>();

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnMouseEnter()
    {
        Hovered = true;
    }

    void OnMouseExit()
    {
        Hovered = false;
    }

    IEnumerator OnMouseUp()
    {
        if (Hovered)
        {
            MenuClick.Play();
            yield return new WaitForSeconds(0.0f);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
