using UnityEngine;

/// <summary>
/// The sound setting that the scripts read: on until the "sound" pref says otherwise.
/// </summary>
public class Sound : MonoBehaviour
{
	public static bool is_Sound_On = true;
}
