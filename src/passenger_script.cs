using UnityEngine;

/// <summary>
/// A passenger waiting at the pick-up point. Once the car has stopped there, each one boards and
/// hides; after the last, allpickup turns true and the brake is released.
/// </summary>
public class passenger_script : MonoBehaviour
{
	public static bool allpickup = false;

	void Start ()
	{
		allpickup = false;
	}

	void Update ()
	{
		GameObject player = GameObject.Find(PlayerPrefs.GetString("Player"));
		if (PlayerCar_Script.IsPick && player.GetComponent<Rigidbody>().velocity.magnitude < 0.1f) {
			gameObject.SetActive(false);
			if (FindObjectOfType(typeof(passenger_script)) == null) {
				allpickup = true;
				PlayerCar_Script.IsBrake = false;
			}
		}
	}
}
