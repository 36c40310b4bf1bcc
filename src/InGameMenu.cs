/*
 * Pauses the game on Escape by setting the time scale to 0, then draws an immediate-mode menu each
 * GUI pass while paused. One button resumes play and the other returns to the main menu. Escape
 * only pauses; resuming goes through the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class InGameMenu : MonoBehaviour {

    bool paused = false;
    bool drawn = false;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        drawn = false;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = true;
            Time.timeScale = 0.0f;
        }
    }

    private void OnGUI()
    {
        if (paused)
        {
            drawn = true;
            Debug.logger.Log(gameObject.name);
            // The box spans 42 to 58 percent of the width and 43 to 57 percent of the height, and
            // the button area sits inside it at 45 to 55 percent on both axes.
            GUI.Box(new Rect(new Vector2(Screen.width * 0.42f, Screen.height * 0.43f), new Vector2(Screen.width * 0.16f, Screen.height * 0.14f)), string.Empty);
            GUILayout.BeginArea(new Rect(new Vector2(Screen.width * 0.45f, Screen.height * 0.45f), new Vector2(Screen.width * 0.1f, Screen.height * 0.1f)));
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Nazod"))
            {
                paused = false;
                Time.timeScale = 1.0f;
            }
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Menu"))
            {
                // Time scale is global and carries into the next scene, so it is restored before
                // the load.
                paused = false;
                Time.timeScale = 1.0f;
                SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
}
