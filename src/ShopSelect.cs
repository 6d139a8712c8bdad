/*
 * Switches each frame between the main menu and the shop from the Play and Back keys that Shop
 * writes; Start shows the menu first.
 */
using UnityEngine;

public class ShopSelect : MonoBehaviour 
{
	public GameObject MainMenu;	
	public GameObject Shop;
	public GameObject MainCamera;
	
	// Use this for initialization
	void Start () 
	{
		this.Shop.SetActive(false);
		MainCamera.SetActive(true);
		MainMenu.SetActive(true);
		
	}

	// Update is called once per frame
	void Update () 
	{
		if(PlayerPrefs.GetInt("Play")==1){
			this.Shop.SetActive(true);
			MainCamera.SetActive(false);
			MainMenu.SetActive(false);
		}
		
		// Checked after Play, so if both keys are 1 the menu is shown.
		if(PlayerPrefs.GetInt("Back") == 1){
			this.Shop.SetActive(false);
			MainCamera.SetActive(true);
			MainMenu.SetActive(true);
		}
	}
}
