/*
 * Runs a vehicle-selection screen where the player steps through the models in player_Selecter
 * with one shown at a time, buys locked ones with coins held in PlayerPrefs, and starts scene 7
 * with the chosen model's name saved under "Player". Start loads textures and records the first
 * model, Update spins the shown model, and OnGUI redraws every control each frame using positions
 * laid out for an 800 by 480 screen and scaled by GetWidth and GetHeight. Ownership of models 1 to
 * 4 lives in the keys Item2 to Item5, and the Play and Back keys written here drive ShopSelect's
 * panel switching.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{	
	
	/// <summary>
	/// Models cycled by playerIndex; OnGUI draws a play or buy control only for indices 0 to 4.
	/// </summary>
	public GameObject[] player_Selecter;
	public GUIStyle labels;
	public GUIStyle backButtonStyle;
	public GUIStyle adButtonStyle;
	public GUIStyle LockStyle;
	public GUIStyle NextStyle;
	public GUIStyle PreviousStyle;
	public GUIStyle PlanetextStyle;
	
	public Texture LoadingLevelTexture;
	
	
	public GUIStyle playStyle;
	public Rect playPos;

	public int playerIndex =0;
	public int playerSelect;
	public int trailer_value =200;
	public int tractor_value = 100;
	
	public GameObject MainMenu;
	
	public CallUnityAd UnityAd;	
	
	void  Start (){
		
		// The ad button later sends this object a message, so the scene needs one or that call
		// fails with a null reference.
		UnityAd = GameObject.FindObjectOfType(typeof(CallUnityAd)) as CallUnityAd;
			
		// Restores normal time flow so the Time.deltaTime rotation in Update actually moves.
		Time.timeScale =1;
		
		backButtonStyle.normal.background = Resources.Load("LevelsMenu/back") as Texture2D;
		playStyle.normal.background = Resources.Load("play") as Texture2D;
		adButtonStyle.normal.background = Resources.Load("Ad") as Texture2D;
		adButtonStyle.hover.background = Resources.Load("Ad_h") as Texture2D;
		adButtonStyle.active.background = Resources.Load("Ad_h") as Texture2D;

		LockStyle.normal.background = Resources.Load("lock") as Texture2D;
		NextStyle.normal.background = Resources.Load("Right_Arrow") as Texture2D;
		PreviousStyle.normal.background = Resources.Load("Left_Arrow") as Texture2D;
		PlanetextStyle.normal.background = Resources.Load("Plane_Text") as Texture2D;
		
		// Font size follows screen width: 36 on an 800-wide screen, 72 on a 1600-wide one.
		labels.fontSize = GetWidth(36);

		// Stores the first model as the default choice before any press; only this model is
		// activated here.
		PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
		PlayerPrefs.Save();
		
		player_Selecter[playerIndex].SetActive(true);
	}


	void Update ()
	{
		player_Selecter[playerIndex].transform.Rotate(0, Time.deltaTime * 40, 0);	
	}
	
	void  OnGUI (){

		if (GUI.Button(new Rect(GetWidth(25),GetHeight(10),GetWidth(150),GetHeight(60)),"",backButtonStyle)){
			// Play 0 with Back 1 makes ShopSelect hide this shop and show the main menu on its
			// next Update.
			PlayerPrefs.SetInt("Play", 0);
			PlayerPrefs.SetInt("Back", 1);
		}	
		if(GUI.Button(new Rect(GetWidth(300),GetHeight(10),GetWidth(200),GetHeight(60)),"", adButtonStyle))
		{
			// Calls ShowUnityAd on the ad object by name through Unity messaging.
			UnityAd.SendMessage("ShowUnityAd");
			
		}
		
		if (GUI.Button(new Rect(GetWidth(610),GetHeight(12),GetWidth(180),GetHeight(60)),"",PlanetextStyle)){
		}
		// Read from PlayerPrefs every frame, so a purchase shows at once; a missing key shows 0.
		GUI.Box(new Rect(GetWidth(620),GetHeight(25),GetWidth(180),GetHeight(100)),"$: "+ PlayerPrefs.GetFloat("TotalCoins"),labels);
		
		// Next and Previous use a fixed 120 by 120 pixel size, unlike the scaled controls around
		// them.
		if(GUI.Button(new Rect(GetWidth(730),GetHeight(200),120,120),"", NextStyle))
		{
			
			// Stops at the last model instead of wrapping; the old model is hidden before the new
			// one is shown, keeping one active.
			if(playerIndex<player_Selecter.Length-1)
			{				
				player_Selecter[playerIndex].SetActive(false);		
				playerIndex += 1;
				player_Selecter[playerIndex].SetActive(true);	
				// Records the last step direction: 1 for next, 2 for previous.
				playerSelect = 1;		
				print(player_Selecter[playerIndex].name);	 
				
			}
		}
		
		if(GUI.Button(new Rect(GetWidth(5),GetHeight(200),120,120),"", PreviousStyle))
		{
			
			if(playerIndex>0)
			{				
				player_Selecter[playerIndex].SetActive(false);		
				playerIndex -= 1;
				player_Selecter[playerIndex].SetActive(true);		
				playerSelect =2;
				
			}		
		}
		// Model 0 needs no purchase, so it always gets a play button.
		if (playerIndex == 0){
		if (GUI.Button(new Rect(GetWidth(340),GetHeight(350),GetWidth(170),GetHeight(70)),"",playStyle)){	
			
			PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
			PlayerPrefs.Save();
			
			PlayerPrefs.SetInt("Play", 1);
			PlayerPrefs.SetInt("Back", 0);
				

			// Loads by build index, so the game scene must stay at index 7 in the build list.
			Application.LoadLevel(7);
			}	
		}
	if(playerIndex == 1)
	{
		print(player_Selecter[playerIndex]);
		// A value of 1 means bought and shows play; while it is 0 the price label and lock button
		// appear instead.
		if(PlayerPrefs.GetInt("Item2")== 1)
		{
			
			if(GUI.Button(new Rect(GetWidth(340),GetHeight(350),GetWidth(160),GetHeight(80)),"",playStyle))
			{				
				PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
				print(PlayerPrefs.GetString("Player"));
				PlayerPrefs.Save();
				Application.LoadLevel(7);
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("Item2")== 0)
			{
				
				if (GUI.Button(new Rect(GetWidth(340),GetHeight(365),GetWidth(170),GetHeight(60)),"",PlanetextStyle)){
				}
				GUI.Box(new Rect(GetWidth(350),GetHeight(372),GetWidth(160),GetHeight(100)),"$: 600",labels);
				
			}
			if(PlayerPrefs.GetInt("Item2")== 0){
					if(GUI.Button(new Rect(GetWidth(370),GetHeight(250),GetWidth(110),GetHeight(100)),"",LockStyle))
					{
						// With exactly 600 coins the buy goes through, leaving 0, and Item2
						// becomes 1, so the next OnGUI pass draws the play button in place of the
						// lock.
						if(PlayerPrefs.GetFloat("TotalCoins")>= 600)
						{

							PlayerPrefs.SetFloat("TotalCoins",PlayerPrefs.GetFloat("TotalCoins")- 600);
							PlayerPrefs.SetInt("Item2",1);
	
						}
					}
			}
		}
		
	}
	
	// Models 2 to 4 repeat the model 1 pattern with keys Item3 to Item5 and prices 1000, 2000 and
	// 3000.
	if(playerIndex == 2)
	{
		print(player_Selecter[playerIndex]);
		if(PlayerPrefs.GetInt("Item3")== 1)
		{
			
			if(GUI.Button(new Rect(GetWidth(340),GetHeight(350),GetWidth(160),GetHeight(80)),"",playStyle))
			{				
				PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
				print(PlayerPrefs.GetString("Player"));
				PlayerPrefs.Save();
				PlayerPrefs.SetInt("Play", 1);
				PlayerPrefs.SetInt("Back", 0);				

				Application.LoadLevel(7);
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("Item3")== 0)
			{
				
				if (GUI.Button(new Rect(GetWidth(340),GetHeight(365),GetWidth(170),GetHeight(60)),"",PlanetextStyle)){
				}
				GUI.Box(new Rect(GetWidth(350),GetHeight(372),GetWidth(160),GetHeight(100)),"$: 1000",labels);
				
			}
			if(PlayerPrefs.GetInt("Item3")== 0){
					if(GUI.Button(new Rect(GetWidth(370),GetHeight(250),GetWidth(110),GetHeight(100)),"",LockStyle))
					{
						
						if(PlayerPrefs.GetFloat("TotalCoins")>= 1000){

							PlayerPrefs.SetFloat("TotalCoins",PlayerPrefs.GetFloat("TotalCoins")- 1000);
							PlayerPrefs.SetInt("Item3",1);
	
						}
					}
			}
		}
		
	}
	
		if(playerIndex == 3)
	{
		print(player_Selecter[playerIndex]);
		if(PlayerPrefs.GetInt("Item4")== 1)
		{
			
			if(GUI.Button(new Rect(GetWidth(340),GetHeight(350),GetWidth(160),GetHeight(80)),"",playStyle))
			{				
				PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
				print(PlayerPrefs.GetString("Player"));
				PlayerPrefs.Save();
				PlayerPrefs.SetInt("Play", 1);
				PlayerPrefs.SetInt("Back", 0);
				
				Application.LoadLevel(7);
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("Item4")== 0)
			{
				
				if (GUI.Button(new Rect(GetWidth(340),GetHeight(365),GetWidth(170),GetHeight(60)),"",PlanetextStyle)){
				}
				GUI.Box(new Rect(GetWidth(350),GetHeight(372),GetWidth(160),GetHeight(100)),"$: 2000",labels);
				
			}
			if(PlayerPrefs.GetInt("Item4")== 0){
					if(GUI.Button(new Rect(GetWidth(370),GetHeight(250),GetWidth(110),GetHeight(100)),"",LockStyle))
					{
						
						if(PlayerPrefs.GetFloat("TotalCoins")>= 2000){
							PlayerPrefs.SetFloat("TotalCoins",PlayerPrefs.GetFloat("TotalCoins")- 2000);
							PlayerPrefs.SetInt("Item4",1);
						}
					}
			}
		}
		
	}
	
	if(playerIndex == 4)
	{
		print(player_Selecter[playerIndex]);
		if(PlayerPrefs.GetInt("Item5")== 1)
		{
			
			if(GUI.Button(new Rect(GetWidth(340),GetHeight(350),GetWidth(160),GetHeight(80)),"",playStyle))
			{				
				PlayerPrefs.SetString("Player", player_Selecter[playerIndex].name);
				print(PlayerPrefs.GetString("Player"));
				PlayerPrefs.Save();
				PlayerPrefs.SetInt("Play", 1);
				PlayerPrefs.SetInt("Back", 0);
				Application.LoadLevel(7);
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("Item5")== 0)
			{
				
				if (GUI.Button(new Rect(GetWidth(340),GetHeight(365),GetWidth(170),GetHeight(60)),"",PlanetextStyle)){
				}
				GUI.Box(new Rect(GetWidth(350),GetHeight(372),GetWidth(160),GetHeight(90)),"$: 3000",labels);
				
			}
			if(PlayerPrefs.GetInt("Item5")== 0){
					if(GUI.Button(new Rect(GetWidth(370),GetHeight(250),GetWidth(110),GetHeight(100)),"",LockStyle))
					{
						
						if(PlayerPrefs.GetFloat("TotalCoins")>= 3000){
							PlayerPrefs.SetFloat("TotalCoins",PlayerPrefs.GetFloat("TotalCoins")- 3000);
							PlayerPrefs.SetInt("Item5",1);
						}
					}
			}
		}
		
	}
}

 
/// <summary>
/// Maps a y value from a 480-high layout to the current screen: 240 becomes half of Screen.height,
/// truncated to an int.
/// </summary>
public   int GetHeight ( float value   ){
float converter = (value*100)/480;

return (int)((Screen.height * converter)/100);
}


/// <summary>
/// Maps an x value from an 800-wide layout: GetWidth(150) on a 1600-wide screen gives 18.75
/// percent, so 300 pixels.
/// </summary>
public   int GetWidth ( float value   ){
float converter = (value*100)/800;

return (int)((Screen.width * converter)/100);
}
	
}
