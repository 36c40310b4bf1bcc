/*
 * Passes spectator display values to two UI images: the timer's colour and fill, and the fan
 * meter's fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpectatorGUIScript : MonoBehaviour {

	public Image Timer;
    public Image Fan;

    public void SetTimeColor(Color c)
    {
        Timer.color = c;
    }
    public void SetFanLevel(float value)
    {
        Fan.fillAmount = value; 
    }
    public void SetTimeLevel(float value)
    {
        Timer.fillAmount = value;
    }
}
