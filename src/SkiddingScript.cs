using UnityEngine;

/// <summary>
/// The skid setting that PlayerCar_Script sets: 0 while braking, else 1.
/// </summary>
public class SkiddingScript : MonoBehaviour
{
	public static float skidAt = 1;
}
