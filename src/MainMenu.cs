using UnityEngine;

/// <summary>
/// The main menu that ShopSelect shows and hides: play opens the vehicle shop, and the two other
/// buttons flip the "sound" and "steering" prefs that the level reads.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public GUIStyle buttonStyle;

	void OnGUI ()
	{
		// Rects are fractions of the screen, centred, one below the other.
		if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.2f, Screen.width * 0.2f, Screen.height * 0.15f), "Play", buttonStyle)) {
			PlayerPrefs.SetInt("Play", 1);
			PlayerPrefs.SetInt("Back", 0);
		}
		// A stored 0, the default, means sound on.
		if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.height * 0.15f), PlayerPrefs.GetInt("sound") == 0 ? "Sound: On" : "Sound: Off", buttonStyle)) {
			PlayerPrefs.SetInt("sound", 1 - PlayerPrefs.GetInt("sound"));
			Sound.is_Sound_On = PlayerPrefs.GetInt("sound") == 0;
		}
		if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.15f), PlayerPrefs.GetInt("steering") == 1 ? "Steering: Buttons" : "Steering: Tilt", buttonStyle)) {
			PlayerPrefs.SetInt("steering", 1 - PlayerPrefs.GetInt("steering"));
		}
	}
}
