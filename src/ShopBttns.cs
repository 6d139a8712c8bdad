/*
 * Each instance is one upgrade button for engine, suspension, tyres or fuel, chosen by BtnType.
 * Start reads all four upgrade levels from PlayerPrefs and sizes the four level bars, then
 * showCast shows the price of the next level. A click goes through OnMouseUp to OnActionUp, which
 * spends coins, lengthens the matching bar, stores the new level and refreshes the price, while
 * Update only swaps the button texture and plays a click on touch.
 */
using UnityEngine;

public enum shopBtn{Engine, Suspension, Tyers, Feul};

public class ShopBttns : MonoBehaviour 
{
	
	public GUITexture engBar;
	public GUITexture susBar;
	public GUITexture TyrBar;
	public GUITexture FeulBar;
	public GUITexture btn;
	public Texture2D[] btnTex;
	public AudioClip click;
	internal float totalCoins;
	public GUIText totalCoinsText;
	internal float cost;
	public GUIText costText;
	/// <summary>
	/// Price per level, indexed by level minus one; it needs at least 5 entries, or 10 for a
	/// suspension button.
	/// </summary>
	public float[] costValue1;
	/// <summary>
	/// Cleared after the first load in Start, so level reading and bar sizing run only while it is
	/// true.
	/// </summary>
	internal bool flag = true;
	internal int engValue;
	internal int susValue;
	internal int tyrValue;
	internal int feulValue;
	public shopBtn BtnType = shopBtn.Engine;

   void Start()
	{
		if (flag) {
			engValue = PlayerPrefs.GetInt("EngValue");
			susValue = PlayerPrefs.GetInt("SusValue");
			tyrValue = PlayerPrefs.GetInt("TyrValue");
			feulValue = PlayerPrefs.GetInt("FeulValue");
            
			// PlayerPrefs returns 0 for a missing key, so levels start at 1, keeping showCast's
			// index at 0 or more.
			engValue = (engValue >= 1) ? engValue : 1;			
			susValue = (susValue >= 1) ? susValue : 1;			
			tyrValue = (tyrValue >= 1) ? tyrValue : 1;			
			feulValue = (feulValue >= 1) ? feulValue : 1;
	
			Rect engRct = engBar.pixelInset;
			// Bar widths are negative and shrink in size as the level rises; on an 800-wide screen
			// engine level 1 gives -256 and level 2 gives -192, the same value OnActionUp reaches
			// by adding 0.08 of the width.
			engRct.width = (Screen.width * (0.32f - 0.08f * (engValue - 1)))*-1;
			engBar.pixelInset = engRct;
		
			Rect susRct = susBar.pixelInset;
			susRct.width = (Screen.width * (0.29f - 0.033f * (susValue - 1)))*-1;
			susBar.pixelInset = susRct;
		
			Rect tyrRct = TyrBar.pixelInset;
			tyrRct.width = (Screen.width * (0.34f - 0.084f * (tyrValue - 1)))*-1;
			TyrBar.pixelInset = tyrRct;
		
			Rect feulRct = FeulBar.pixelInset;
			feulRct.width = (Screen.width * (0.34f - 0.084f * (feulValue - 1)))*-1;
			FeulBar.pixelInset = feulRct;
		
			flag = false;
		}
		showCast();
	}
	
		public virtual   void   showCast  (){
			if(BtnType == shopBtn.Engine)
			{
				cost = costValue1[engValue - 1];
				// At the level cap the price shows --- and OnActionUp's level check blocks further
				// buys.
				costText.text = (engValue >= 5) ? "---" : "" + cost;
			}
			if(BtnType == shopBtn.Suspension) 
			{
				cost = costValue1[susValue - 1];
				costText.text = (susValue >= 10) ? "---" : "" + cost;
			}
			if(BtnType == shopBtn.Tyers) 
			{
				cost = costValue1[tyrValue - 1];
				costText.text = (tyrValue >= 5) ? "---" : "" + cost;
			}
			if(BtnType == shopBtn.Feul) 
			{
				cost = costValue1[feulValue - 1];
				costText.text = (feulValue >= 5) ? "---" : "" + cost;
			}
		}

	public virtual   void   Update 	()
	{
		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches){
				// Only a touch that starts on this button shows the pressed texture and clicks;
				// any touch ending restores the normal texture.
				if (t.phase == TouchPhase.Began && btn.HitTest(t.position)){
					btn.texture = btnTex[1];
					if(Sound.is_Sound_On)
						audio.PlayOneShot(click);
				}
				if (t.phase == TouchPhase.Ended)
					btn.texture = btnTex[0];
			}
		}
	}

	public virtual   void   OnMouseUp ()
	{
		OnActionUp();
	}
	
	public virtual   void   OnActionUp ()
	{
		switch (BtnType)
		{			
		case shopBtn.Engine:
			{
				if (engValue < 5)
				{
					totalCoins = PlayerPrefs.GetFloat("TotalCoins");
					// The balance must exceed the cost, so a balance equal to the price does not
					// buy.
					if (totalCoins > cost)
					{
						Rect engRct = engBar.pixelInset;
						engRct.width = engBar.pixelInset.width + Screen.width * 0.08f;
						engBar.pixelInset = engRct;

						totalCoins = totalCoins - cost;
						totalCoinsText.text = "" + totalCoins;

						engValue += 1;
						PlayerPrefs.SetFloat("TotalCoins", totalCoins);
						PlayerPrefs.SetInt("EngValue", engValue);
						// Refreshes cost for the new level, so the next click charges the next
						// price.
						showCast();
					}				
				}
			}
			break;
			case shopBtn.Suspension:
			{
				if (susValue < 10)
				{
					totalCoins = PlayerPrefs.GetFloat("TotalCoins");
					if (totalCoins > cost)
					{
						Rect susRct = susBar.pixelInset;
						susRct.width = susBar.pixelInset.width + Screen.width * 0.033f;
						susBar.pixelInset = susRct;

						totalCoins = totalCoins - cost;
						totalCoinsText.text = "" + totalCoins;

						susValue += 1;
						PlayerPrefs.SetFloat("TotalCoins", totalCoins);
						PlayerPrefs.SetInt("SusValue", susValue);
						showCast();
					}					
				}
			}
			break;
			case shopBtn.Tyers:
			{
				if (tyrValue < 5)
				{
					totalCoins = PlayerPrefs.GetFloat("TotalCoins");
					if (totalCoins > cost)
					{
						Rect tyrRct = TyrBar.pixelInset;
						tyrRct.width = TyrBar.pixelInset.width + Screen.width * 0.084f;
						TyrBar.pixelInset = tyrRct;

						totalCoins = totalCoins - cost;
						totalCoinsText.text = "" + totalCoins;

						tyrValue += 1;
						PlayerPrefs.SetFloat("TotalCoins", totalCoins);
						PlayerPrefs.SetInt("TyrValue", tyrValue);
						showCast();
					}					
				}
			}
			break;
			case shopBtn.Feul:
			{
				if (feulValue < 5)
				{
					totalCoins = PlayerPrefs.GetFloat("TotalCoins");
					if(totalCoins > cost)
					{
						Rect feulRct = FeulBar.pixelInset;
						feulRct.width = FeulBar.pixelInset.width + Screen.width * 0.084f;
						FeulBar.pixelInset = feulRct;

						totalCoins = totalCoins - cost;
						totalCoinsText.text = "" + totalCoins;
					
						feulValue += 1;
						PlayerPrefs.SetFloat("TotalCoins", totalCoins);
						PlayerPrefs.SetInt("FeulValue", feulValue);
						showCast();
					}					
				}
			}
			break;	
		}
	}

	
     }
