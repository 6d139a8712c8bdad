/*
 * Drives the player's car in a Unity scene. It turns touch buttons and either button or tilt
 * steering into wheel torque and steer angles, and shifts gears from wheel RPM. It also runs a
 * pick-up-and-deliver level with fuel, coins and checkpoints. Update does the per-frame work and
 * reads the speed value that FixedUpdate computes. Start must run first: it resets most static
 * state, builds the touch rectangles and applies the stored upgrade levels. The level ends through
 * levelcomplete or GameOver; both set timeScale to 0, show a menu and request an interstitial ad.
 */
using UnityEngine;
using System.Collections;

public class PlayerCar_Script : MonoBehaviour
{
	/// <summary>
	/// Button skins for the steering buttons drawn in OnGUI; Awake fills in their textures.
	/// </summary>
	public GUIStyle righttexture;

	public GUIStyle lefttexture;

	public WheelCollider FrontLeftWheel;

	public WheelCollider FrontRightWheel;

	public WheelCollider RearLeftWheel;
	 
	public WheelCollider RearRightWheel;

	/// <summary>
	/// Touch rectangles built in Start from an 800x480 reference layout. Touch positions count up
	/// from the bottom-left corner, so a y of 10 places these near the bottom of the screen.
	/// </summary>
	private Rect btnForwardRect;

	private Rect btnbackword;

	private Rect rightbutton;

	private Rect leftbutton;

	/// <summary>
	/// Indexed by CurrentGear in Update, so it must hold at least one ratio.
	/// </summary>
	public float[] GearRatio;

	public int CurrentGear = 0;

	public static float xAxis;

	public float EngineTorque;

	public float BrakeTorgue = 400;

	public float MaxEngineRPM = 3000f;

	public float MinEngineRPM = 1000f;

	/// <summary>
	/// The average front-wheel rpm times the current gear ratio, recomputed every Update and read
	/// by ShiftGears.
	/// </summary>
	private float EngineRPM;

	public Vector3 dir = Vector3.zero;

	private int AccelerateVal;

	/// <summary>
	/// Throttle multiplier: 1.5 forward, -1.5 reverse, and 0.005 while a touch is moving or
	/// lifting.
	/// </summary>
	public float value1;

	public Vector2 pos = new Vector2(20, 40);

	public Vector2 size = new Vector2(128, 16);

	public GUITexture RacePadal;

	public GUITexture backPadal;

	public Texture2D[] PadalTexture;

	public GUITexture petrolBar;

	public GameObject petrolWarnning;

	public AudioClip petrolWarnningSound;

	public GUITexture AccrationBar;

	public bool lifeCheck;

	public GameObject gameOverMenu;

	public GameObject pauseButton;

	public GameObject levelComplete;

	public int min = 0;

	public int min1 = 0;

	public int sec = 0;

	public int sec1 = 0;

	public static float timecount;

	public float starttime;

	public GameObject hud;

	public AudioClip skidSound;

	public GUIText speedText;

	/// <summary>
	/// The body's velocity magnitude times 2.237, truncated; 10 units/s gives 22.
	/// </summary>
	private int speed = 0;

	public bool fuelConsume;

	/// <summary>
	/// Grows by speed * deltaTime / 10, so a speed of 20 held for one second adds 2.
	/// </summary>
	public float DistanceTravelled = 0;

	public Vector3 lastPosition;

	public GUIText distance;

	public GUIText coins;

	public GameObject coinsPrfeb;

	public static bool IsBrake = false;

	public static bool IsPick = false;

	public static int curentCoinsCount = 0;

	/// <summary>
	/// Acceleration bar width at zero torque. Start sets it to -0.375 * Screen.width, which is -300
	/// on an 800-pixel screen.
	/// </summary>
	internal float AccrationBarStart = -295f;

	/// <summary>
	/// The four upgrade levels are overwritten from PlayerPrefs in setVahicalPeroperties, and a
	/// missing key reads as 0.
	/// </summary>
	internal int engValue = 4;

	internal int susValue = 8;

	internal int tyrValue = 4;

	internal int feulValue = 1;

	public GameObject[] prefebsArray;

	private bool createcharacter = false;

	public static bool playerAds = false;

	public static float besttime;

	/// <summary>
	/// Makes the fuel warning sound play once each time the warning turns on.
	/// </summary>
	internal bool warningSoundArmed = true;

	/// <summary>
	/// Name suffix of the next checkpoint that counts. It advances by 2 per checkpoint.
	/// </summary>
	internal int checpointCount = 2;

	public virtual void Awake()
	{
		lefttexture.normal.background = (Texture2D)Resources.Load("Left");
		lefttexture.hover.background = (Texture2D)Resources.Load("Left_h");
		lefttexture.active.background = (Texture2D)Resources.Load("Left_h");
		righttexture.normal.background = (Texture2D)Resources.Load("Right");
		righttexture.hover.background = (Texture2D)Resources.Load("Right_h");
		righttexture.active.background = (Texture2D)Resources.Load("Right_h");
	}

	public virtual void Start()
	{
		IsBrake = false;
		IsPick = false;
		playerAds = false;
		timecount = 0;
		// A stored value of 0, which is also what an unset key returns, means sound is on.
		Sound.is_Sound_On = PlayerPrefs.GetInt("sound") == 0;
		// Lowers the centre of mass by 1.5 and moves it forward slightly, which makes the car
		// harder to roll.
		rigidbody.centerOfMass = rigidbody.centerOfMass + new Vector3(0, -1.5f, 0.1f);
		Time.timeScale = 1;
		PlayMusic();
		AccelerateVal = 40;
		curentCoinsCount = 0;
		print("Show Banner.....................");
		AdsManager.ShowBanner();
		pos = new Vector2(20, 20);
		size = new Vector2(80, 20);
		besttime = PlayerPrefs.GetFloat("besttime");
		lastPosition = transform.position;
		AccrationBarStart = Screen.width * -0.375f;
		Rect accrationInset = AccrationBar.pixelInset;
		accrationInset.width = AccrationBarStart;
		AccrationBar.pixelInset = accrationInset;
		btnForwardRect = new Rect(GetWidth(700), GetHeight(10), GetWidth(90), GetHeight(139));
		btnbackword = new Rect(GetWidth(530), GetHeight(10), GetWidth(90), GetHeight(139));
		rightbutton = new Rect(GetWidth(120), GetHeight(10), GetWidth(90), GetHeight(139));
		leftbutton = new Rect(GetWidth(5), GetHeight(10), GetWidth(90), GetHeight(139));
		setVahicalPeroperties();
	}
	
	/// <summary>
	/// Maps the upgrade levels to physics. Torque gains 50 per engine level, and the += means this
	/// must run only once per life. susValue 8 gives a targetPosition of (1-0.9)/10 = 0.01; a value
	/// of 0 gives 0.09. tyrValue 4 gives an extremumSlip of 16-15 = 1; a value of 0 gives 13.
	/// JointSpring and WheelFrictionCurve are structs, so each one is copied, changed and assigned
	/// back.
	/// </summary>
	public virtual void setVahicalPeroperties()
	{
		engValue = PlayerPrefs.GetInt("EngValue");
		susValue = PlayerPrefs.GetInt("SusValue");
		tyrValue = PlayerPrefs.GetInt("TyrValue");
		feulValue = PlayerPrefs.GetInt("FeulValue");
		EngineTorque += engValue * 50;
		
		//Suspension properties
		float targetPosition = (1 - (susValue + 1) / 10.0f) / 10.0f;
		JointSpring jointSpring = FrontLeftWheel.suspensionSpring;
		jointSpring.targetPosition = targetPosition;
		FrontLeftWheel.suspensionSpring = jointSpring;
		
		JointSpring jointSpring2 = FrontRightWheel.suspensionSpring;
		jointSpring2.targetPosition = targetPosition;
		FrontRightWheel.suspensionSpring = jointSpring2;
		
		JointSpring jointSpring3 = RearLeftWheel.suspensionSpring;
		jointSpring3.targetPosition = targetPosition;
		RearLeftWheel.suspensionSpring = jointSpring3;

		JointSpring jointSpring4 = RearRightWheel.suspensionSpring;
		jointSpring4.targetPosition = targetPosition;
		RearRightWheel.suspensionSpring = jointSpring4;
		
		float extremumSlip = 16 - ((tyrValue + 1) * 3f);
		WheelFrictionCurve forwardFriction = FrontLeftWheel.forwardFriction;
		forwardFriction.extremumSlip = extremumSlip;
		FrontLeftWheel.forwardFriction = forwardFriction;
		
		
		WheelFrictionCurve forwardFriction2 = FrontRightWheel.forwardFriction;
		forwardFriction2.extremumSlip = extremumSlip;
		FrontRightWheel.forwardFriction = forwardFriction2;
		
		WheelFrictionCurve forwardFriction3 = RearLeftWheel.forwardFriction;
		forwardFriction3.extremumSlip = extremumSlip;
		RearLeftWheel.forwardFriction = forwardFriction3;

		WheelFrictionCurve forwardFriction4 = RearRightWheel.forwardFriction;
		forwardFriction4.extremumSlip = extremumSlip;
		RearRightWheel.forwardFriction = forwardFriction4;
	}

	public virtual void Update()
	{		
		// Uses the speed from the most recent FixedUpdate.
		DistanceTravelled += (speed * Time.deltaTime) / 10; 		
		distance.text = DistanceTravelled.ToString("f0");
		timecount += Time.deltaTime;
		GameObject pickPoint = GameObject.Find("pickpoint");
		GameObject destinationPoint = GameObject.Find("destinationpoint");
		// The player object is looked up by the name stored in PlayerPrefs.
		GameObject player = GameObject.Find(PlayerPrefs.GetString("Player"));


		// Inside 1 unit of the pick point on x and z, the first arrival sets IsPick and IsBrake,
		// which brakes the car.
		if (player.transform.position.x <= pickPoint.transform.position.x + 1)
			if (player.transform.position.x >= pickPoint.transform.position.x - 1)
				if (player.transform.position.z <= pickPoint.transform.position.z + 1)
					if (player.transform.position.z >= pickPoint.transform.position.z - 1)
						if (IsPick == false) {
							IsBrake = true;
							IsPick = true;
						}
		// The 1.5-unit destination zone counts only once every pickup is done. createcharacter
		// keeps the spawning and the delayed levelcomplete to one run.
		if (player.transform.position.x <= destinationPoint.transform.position.x + 1.5f)
			if (player.transform.position.x >= destinationPoint.transform.position.x - 1.5f)
				if (player.transform.position.z <= destinationPoint.transform.position.z + 1.5f)
					if (player.transform.position.z >= destinationPoint.transform.position.z - 1.5f)
						if (createcharacter == false && passenger_script.allpickup == true) {
							createcharacter = true;
							IsBrake = true;
							for (var i = 0; i < prefebsArray.Length; i++) {
								Instantiate(prefebsArray[i], transform.position, Quaternion.identity);
							}
							Invoke("levelcomplete", 3);
						}
		// The fuel bar shrinks from 0 toward -Screen.width/5. With feulValue 1 the divisor is
		// 480*20 = 9600, so on an 800-wide screen a speed of 20 removes about 1.67 px per second.
		if (fuelConsume == true) {
			if (petrolBar.pixelInset.width > -Screen.width / 5) {
				Rect petrolInset = petrolBar.pixelInset;
				petrolInset.width = petrolBar.pixelInset.width - speed * Time.deltaTime * Screen.width / (480 * (12 + ((feulValue + 1) * 4)));
				petrolBar.pixelInset = petrolInset;
				// The warning is on only inside two narrow width bands, so it flashes briefly. On
				// an 800-wide screen the bands run from -110 to -111.2 and from -104 to -105.2.
				if (((petrolBar.pixelInset.width < -(Screen.width * 0.1375f)) && (petrolBar.pixelInset.width > -(Screen.width * 0.139f))) || ((petrolBar.pixelInset.width < -(Screen.width * 0.13f)) && (petrolBar.pixelInset.width > -(Screen.width * 0.1315f)))) {
					petrolWarnning.active = true;
				} else {
					petrolWarnning.active = false;
				}
				
			} else {
				// With the tank empty, torque drains at 80 per second and the game ends at zero
				// unless the menu is already showing.
				EngineTorque -= Time.deltaTime * 80;
				if (EngineTorque <= 0 && !gameOverMenu.active)
					GameOver();
			}
			if ((petrolWarnning.active) && (warningSoundArmed == true) && (Sound.is_Sound_On == true)) {
				audio.pitch = 1;
				audio.PlayOneShot(petrolWarnningSound);	
				warningSoundArmed = false;
			}
			warningSoundArmed = !petrolWarnning.active;
		}
		// Each touch overwrites value1 and xAxis, so the last touch wins. With no touches,
		// motorTorque keeps its last value.
		if (Input.touchCount > 0) {
			Touch[] touch = Input.touches;
			for (int k = 0, n = touch.Length; k < n; k++) {
				if (touch[k].phase == TouchPhase.Stationary) {
					if (btnbackword.Contains(touch[k].position)) {
						value1 = -1.5f;
						if (pauseButton.active) {
							RacePadal.texture = PadalTexture[0];
							backPadal.texture = PadalTexture[1];
						}					
					}
					else if (btnForwardRect.Contains(touch[k].position)) {
						value1 = 1.5f;
						if (pauseButton.active) {
							RacePadal.texture = PadalTexture[1];
							backPadal.texture = PadalTexture[0];
						}
					}					
				} else {
					value1 = 0.005f;
					RacePadal.texture = PadalTexture[0];
					backPadal.texture = PadalTexture[0];
				}
				// Only stationary touches change steering; a stationary touch outside both buttons
				// centres it.
				if (touch[k].phase == TouchPhase.Stationary)
					if (rightbutton.Contains(touch[k].position)) {
						xAxis = 1;
					}
					else if (leftbutton.Contains(touch[k].position)) {
						xAxis = -1;
					} else {
						xAxis = 0;
					}
				
				FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * value1;
				FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * value1;
			}
		}
		
		
		// Drag rises with speed: 250 units/s gives a drag of 1.
		rigidbody.drag = rigidbody.velocity.magnitude / 250;
		EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2) * GearRatio[CurrentGear];
		ShiftGears();
		// Pitch starts at 0.35 at zero RPM and is capped at 1.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0.35f;
		if (audio.pitch > 1) {
			audio.pitch = 1;
		}
		// Reverse torque uses a negated factor, so the bar grows toward 0 in both directions. With
		// a start of -300 and torque 100 on 800 px, the width is -300+160 = -140, clamped at 0.
		if (FrontRightWheel.motorTorque < 0) {
			Rect accrationInset = AccrationBar.pixelInset;
			accrationInset.width = ((AccrationBarStart + FrontRightWheel.motorTorque * (Screen.width * -0.002f)) <= 0) ? AccrationBarStart + FrontRightWheel.motorTorque * (Screen.width * -0.002f) : 0;
			AccrationBar.pixelInset = accrationInset;
		} else {
			Rect accrationInset = AccrationBar.pixelInset;
			accrationInset.width = ((AccrationBarStart + FrontRightWheel.motorTorque * (Screen.width * 0.002f)) <= 0) ? AccrationBarStart + FrontRightWheel.motorTorque * (Screen.width * 0.002f) : 0;
			AccrationBar.pixelInset = accrationInset;
		}
		
		
		// The rear brakes hold only while both flags are set.
		if (IsBrake && IsPick) {
			RearRightWheel.brakeTorque = 1000;
			RearLeftWheel.brakeTorque = 1000;
			SkiddingScript.skidAt = 0;
		} else {
			RearRightWheel.brakeTorque = 0;
			RearLeftWheel.brakeTorque = 0;
			SkiddingScript.skidAt = 1;
		}
		// The steer angle is 40 * tilt * 40 * deltaTime / 2, so it depends on frame time. A
		// steering value other than 0 or 1 leaves the angles unchanged.
		dir.x = Input.acceleration.x * (AccelerateVal * Time.deltaTime) / 2;
		if (PlayerPrefs.GetInt("steering") == 1) {
			print("steering");
			FrontLeftWheel.steerAngle = 10 * xAxis;
			FrontRightWheel.steerAngle = 10 * xAxis;
		}
		if (PlayerPrefs.GetInt("steering") == 0) {
			print("titled");
			FrontLeftWheel.steerAngle = AccelerateVal * dir.x;
			FrontRightWheel.steerAngle = AccelerateVal * dir.x;
		}
	}
	
	public virtual void FixedUpdate()
	{
		speed = (int)(rigidbody.velocity.magnitude * 2.237f);		
		speedText.text = speed.ToString();
	}
	
	/// <summary>
	/// Above the maximum, picks the first gear index where front-left rpm times ratio is under
	/// MaxEngineRPM. With ratios {4,2,1}, rpm 800 and a max of 3000, that is gear 1. Below the
	/// minimum, it scans from the last index for one above MinEngineRPM. If no gear fits, the
	/// current one stays.
	/// </summary>
	public virtual void ShiftGears()
	{
		int gearNo;
		if (EngineRPM >= MaxEngineRPM) {
			gearNo = CurrentGear;
			for (int gear = 0; gear < GearRatio.Length; gear++) {
				if (FrontLeftWheel.rpm * GearRatio[gear] < MaxEngineRPM) {
					gearNo = gear;
					break;
				}
			}
			CurrentGear = gearNo;
		}
		if (EngineRPM <= MinEngineRPM) {
			gearNo = CurrentGear;
			for (int gear = GearRatio.Length - 1; gear >= 0; gear--) {
				if (FrontLeftWheel.rpm * GearRatio[gear] > MinEngineRPM) {
					gearNo = gear;
					break;
				}
			}
			CurrentGear = gearNo;
		}
	}
	
	/// <summary>
	/// Unity runs this IEnumerator message as a coroutine, so game over comes 2 seconds after
	/// hitting a "trafic" object.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "trafic") {
			yield return new WaitForSeconds(2);
			GameOver();
		}
	}

	public virtual IEnumerator OnTriggerEnter(Collider col)
	{
		if (col.transform.tag == "gameOver") {
			yield return new WaitForSeconds(3);
			GameOver();
		} else if (col.transform.tag == "finish") {
			levelcomplete();
		} else if (col.transform.tag == "petrol") {
			// Refuelling restores the base torque of 500 plus 50 per engine level, and a width of
			// 0 means a full bar.
			EngineTorque = 500 + engValue * 50;
			Rect petrolInset = petrolBar.pixelInset;
			petrolInset.width = 0;
			petrolBar.pixelInset = petrolInset;
			Destroy(col.gameObject);
			
		} else if (col.transform.tag == "c50") {
			curentCoinsCount = curentCoinsCount + 50;
			coins.text = curentCoinsCount.ToString();
			Destroy(col.gameObject);
			
		} else if (col.transform.tag == "c100") {
			curentCoinsCount = curentCoinsCount + 100;
			coins.text = curentCoinsCount.ToString();
			Destroy(col.gameObject);
			
		} else if (col.transform.tag == "c500") {
			curentCoinsCount = curentCoinsCount + 500;
			coins.text = curentCoinsCount.ToString();
			Destroy(col.gameObject);
			
		} else if (col.transform.tag == "Checkpoint" && col.transform.name == "Cube" + checpointCount) {
			checpointCount = checpointCount + 2;
			Debug.Log("cube" + checpointCount);
			Instantiate(coinsPrfeb, GameObject.Find("Cube" + checpointCount).transform.position, Quaternion.identity);
			Destroy(col.gameObject);
		}
	}
	
	public virtual void levelcomplete()
	{
		// Unlocks the next build index by storing that index under its own key.
		PlayerPrefs.SetInt("LockedLevel" + (Application.loadedLevel + 1), Application.loadedLevel + 1);
		PlayerPrefs.Save();
		StopMusic();
		levelComplete.active = true;
		pauseButton.active = false;
		print("Level_Complete(Show Admob)..............");
		AdsManager.ShowAdmobInterstitial();
		// The coin total is replaced by the truncated distance before it is added to TotalCoins.
		curentCoinsCount = (int)DistanceTravelled;
		PlayerPrefs.SetFloat("TotalCoins", PlayerPrefs.GetFloat("TotalCoins") + curentCoinsCount);
		Time.timeScale = 0;
		SkiddingScript.skidAt = 0;
		
		besttime = PlayerPrefs.GetFloat("besttime");
		// A stored best time of 0 means no time has been recorded yet.
		if (besttime == 0) {
			besttime = timecount;
			PlayerPrefs.SetFloat("besttime", besttime);
		} else {
			if (timecount < besttime) {
				besttime = timecount;
				PlayerPrefs.SetFloat("besttime", besttime);
			}
		}
		
	}
	
	public virtual void PlayMusic()
	{
		if (Sound.is_Sound_On) {
			audio.Play();
		}
	}
	
	public virtual void StopMusic()
	{
		audio.Stop();
	}
	
	public virtual void GameOver()
	{
		gameOverMenu.active = true;
		pauseButton.active = false;

		// The failure path also turns the distance into the coin count, but it does not save it.
		curentCoinsCount = (int)DistanceTravelled;

		print("Level Failed(show Interstitial)........................");
		AdsManager.ShowAdmobInterstitial();
		Time.timeScale = 0;
		SkiddingScript.skidAt = 0;
		StopMusic();
		
	}
	
	/// <summary>
	/// The buttons are only drawn; pressing them does nothing, and steering comes from the touch
	/// rectangles in Update.
	/// </summary>
	public virtual void OnGUI()
	{
		if (PlayerPrefs.GetInt("steering") == 1) {
			print("steering working");
			if (GUI.Button(new Rect(GetWidth(120), GetHeight(380), GetWidth(60), GetHeight(50)), string.Empty, righttexture)) {
			}
			if (GUI.Button(new Rect(GetWidth(5), GetHeight(380), GetWidth(60), GetHeight(50)), string.Empty, lefttexture)) {
			}
		}
	}
	
	/// <summary>
	/// Scales a height from the 480-pixel reference to the screen. On a 1080-pixel-high screen, 139
	/// becomes 312.
	/// </summary>
	public virtual int GetHeight(float value)
	{
		float val = (value * 100) / 480;
		return (int)(Screen.height * val / 100);
	}
	
	/// <summary>
	/// Scales a width from the 800-pixel reference; on 1920 pixels, 90 becomes 216.
	/// </summary>
	public virtual int GetWidth(float value)
	{
		float val = (value * 100) / 800;
		return (int)(Screen.width * val / 100);
	}
}
