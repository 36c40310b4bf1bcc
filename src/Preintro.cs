/*
 * Two-click intro screen: the first release swaps HajerSmall for HajerBig, and the second sets a
 * flag that makes the next Update load the following scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class Preintro : MonoBehaviour {


    bool Hajer;
    bool Tolevel;

    public GameObject HajerSmall;
    public GameObject HajerBig;

    public AudioSource MenuClick;
	// Use this for initialization
	void Start () {
        MenuClick = GetComponent<AudioSource>();
        HajerBig.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
		if (Tolevel)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

        }

        if (Hajer)
        {
            HajerSmall.SetActive(false);
            HajerBig.SetActive(true);
        }
	}

    /// <summary>
    /// A release while Tolevel is set does nothing, so extra clicks cannot restart the sequence.
    /// </summary>
    void OnMouseUp()
    {
        if (Hajer)
        {
            Hajer = false;
            Tolevel = true;
            Debug.logger.Log("aaaa");
        }
        else if (!Tolevel)
        {
            Hajer = true;
        }
    }
}
