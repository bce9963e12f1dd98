/*
 * Runs one gameplay scene. On start it reads the chosen item and game mode from Preferences, shows
 * the matching robot and counts the tagged enemies. Each frame it refreshes health, enemy counters
 * and a clock, and ends the round on timeout, on all enemies gone, or on health reaching zero.
 * Changes of player form go through the static fields CurPlayerType, LastType and ChangeEventCall:
 * button handlers and key presses set them, and the next Update switches cameras, canvases and the
 * minimap target. The end coroutines award coins, wait one second, freeze time and show a result
 * panel, after which buttons reload the scene, load the main menu or offer a rewarded ad to skip
 * the level.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class MyGameManager : MonoBehaviour {

	[Header("Audio Clip")]
	public AudioClip[] BtnClickClip;
	/// <summary>
	/// Taken from this GameObject in Start, so PlaySound only works after Start has run; each call
	/// swaps in a new clip before playing.
	/// </summary>
	private AudioSource srcBtnClick;

	[Header("Panels To Hide")]
	public GameObject LevelComplete;
	public GameObject GameOver;
	public GameObject pausePanel;
	public GameObject nextButton;
	public GameObject RateUsPanel;
	public GameObject GamePlayPanel;
	public GameObject RCCPanel;
	public GameObject ControlFreek;
	public GameObject TimeUpPanel;
	public GameObject btnSkip;
	public GameObject FreeModeLevel;

	[Header("Total Num of Levels")]
	public int totalLevels;


	public UnityEngine.UI.Text TotalCoins;
	/// <summary>
	/// One-based index: every player array is read at curPlayer - 1, so Itemselected 1 selects
	/// element 0.
	/// </summary>
	int curPlayer;
	bool isLevelComplete;
	/// <summary>
	/// Set to 1 for the robot in Start, 2 when a car is spawned and 3 for the flying car; the pause
	/// and end screens swap cameras only when it is 2.
	/// </summary>
	public static int CurPlayerType;
	public static bool GamePaused;
	public UnityEngine.UI.Slider PlayerHSlider;
	/// <summary>
	/// Statics outlive a scene reload, so Start resets this and the other static flags each time
	/// the scene loads.
	/// </summary>
	public static int PlayerHealth=500;
	public GameObject[] TrasformerPlayers;
	public GameObject[] CarPlayers;
	public GameObject CarRunning;
	public GameObject[] RotatingTransformer;
	public GameObject[] RoboRotater;
	public GameObject[] RotatingCars;
	public GameObject[] FlyingCars;
	public GameObject RCC_Camere;
	public GameObject TransformerCamera;
	public GameObject AirCamera;
	public GameObject RCC_Canvas;
	public GameObject TransGamePlay;
	public GameObject AirGamePlay;
	public static bool ChangeEventCall;
	public static int LastType;
	public GameObject FlyCarButton;
	public GameObject SweatchWeaponButton;
	public GameObject CanvasMain;
	public GameObject CarFlying;
	public GameObject MiniMap;
	/// <summary>
	/// EnemyRobo and EnemyFly hold the counts taken in Start and serve as the denominators;
	/// TEnemyRobo and TEnemyFly are recounted every frame.
	/// </summary>
	int EnemyRobo, EnemyFly, TEnemyRobo, TEnemyFly;
	/// <summary>
	/// Seconds on the clock: counts down from 180 in game mode 1, and up from the default 0 in
	/// other modes.
	/// </summary>
	private float myTime;
	private string Minuts;
	private string Seconds;
	public UnityEngine.UI.Text RoboEnmyTxt;
	public UnityEngine.UI.Text FlyEnmyTxt;
	public UnityEngine.UI.Text TimeForGame;
	public static bool GameEnd;
	int gameMode;


	void Start () {
		gameMode = Preferences.Instance.GameMode;
		srcBtnClick = GetComponent<AudioSource>();   //click sound
		GamePaused = false; // pause value
		GameEnd = false;
		LastType = 1;
		ChangeEventCall=false;
		curPlayer = Preferences.Instance.Itemselected;   // all the robot or cars in prefabs
		CurPlayerType=1;  //Robot
		// Pause and the end screens leave timeScale at 0 and audio paused, so these must be undone
		// when the scene reloads.
		Time.timeScale = 1;
		AudioListener.pause = false;
		PlayerHealth = 500;
		TouchController.PlayerState = 1;
		if (gameMode==1) {
			FreeModeLevel.SetActive(true);
			myTime = 180f;      // Free Style Game Mode 3 min 0 sec
		}
		
		// Showing Themain robot in the game from Prefabs
		
		RCC_Camere.GetComponent<RCC_Camera>().playerCar = CarPlayers [curPlayer - 1].transform;
		TrasformerPlayers [curPlayer - 1].SetActive (true);
		MiniMap.GetComponent<MapCanvasController> ().playerTransform = TrasformerPlayers [curPlayer - 1].transform;
		// FindGameObjectsWithTag returns only active objects, so this counts the enemies active
		// when the scene starts.
		EnemyRobo=GameObject.FindGameObjectsWithTag("RoboEnemy").Length;
		EnemyFly=GameObject.FindGameObjectsWithTag("FlyEnemy").Length;
	}

	// Update is called once per frame


	void Update () {
		Debug.Log ("Health "+PlayerHealth);
		PlayerHSlider.value = PlayerHealth;
		// For example, 3 robots left of 5 at start shows "3/5".
		TEnemyRobo=GameObject.FindGameObjectsWithTag("RoboEnemy").Length;
		TEnemyFly=GameObject.FindGameObjectsWithTag("FlyEnemy").Length;
		RoboEnmyTxt.text=""+TEnemyRobo+"/"+EnemyRobo;
		FlyEnmyTxt.text=""+TEnemyFly+"/"+EnemyFly;

		// Once GameEnd is set, the clock freezes and no other end condition can fire.
		if (!GameEnd) {
			if (gameMode == 1) {
				myTime -= Time.deltaTime;
			} else {
				myTime += Time.deltaTime;
			}
			
			// For example, myTime 125.7 gives Floor(2.095) = 2, shown as "02", and FloorToInt(5.7)
			// = 5, shown as "05", so the label reads "02:05".
			Minuts = Mathf.Floor (myTime / 60).ToString ("00");
			Seconds = Mathf.FloorToInt (myTime % 60).ToString ("00");

			// On timeout the controls are hidden and GameEnd is set in the same frame, so
			// WaitTimeUp starts once; the label is left at its last value.
			if (myTime<=0 && Preferences.Instance.GameMode==1){

				GamePlayPanel.SetActive (false);
				ControlFreek.SetActive (false);
				RCCPanel.SetActive (false);
				GameEnd=true;

				StartCoroutine(WaitTimeUp());
				
			}else{
				TimeForGame.text = Minuts + ":" +Seconds;
			}
		}
		
		
		// Clearing all enemies ends the round only outside mode 1, where the timer decides the end
		// instead.
		if (TEnemyRobo + TEnemyFly <= 0 && !GameEnd && gameMode != 1) {
			GameEnd=true;
			levelComplete ();
		}
		
		if (PlayerHealth <= 0 && !GameEnd) {
			GameEnd=true;
			GameOverFunc ();
		}

		// Moves the rotating transformer to the robot's exact pose before hiding the robot, so the
		// swap shows no jump, and sets LastType 1 for the car branch of the change event.
		if (CFInput.GetKeyDown (KeyCode.E)) {   // CLicking to go to Robot from Normal Car----------
			if (CurPlayerType == 1) {
				PlaySound (0);    
				RotatingTransformer [curPlayer - 1].transform.position = TrasformerPlayers [curPlayer - 1].transform.position;
				RotatingTransformer [curPlayer - 1].transform.rotation = TrasformerPlayers [curPlayer - 1].transform.rotation;
				RotatingTransformer [curPlayer - 1].SetActive (true);
				RoboRotater [curPlayer - 1].SetActive (true);
				TrasformerPlayers [curPlayer - 1].SetActive (false);
				LastType = 1;             /// 1 is robot, 2 is flyCar, 3 is car, 4 is Flying robot
				if (CFInput.GetKeyDown (KeyCode.E)) {
					TransGamePlay.SetActive (false);
					RCC_Canvas.SetActive (false);
				}
			}
		}
		
		if (CFInput.GetKeyDown (KeyCode.T) && CurPlayerType == 3) {
			FlyCarToCar ();
		}
		
		
		// Applies the view for the form recorded in LastType; the flag is cleared at the end, so
		// the setup runs once per change.
		if (ChangeEventCall && !GameEnd) {
			
			Debug.Log ("Change Event "+LastType);
			GamePlayPanel.SetActive (true);				//Enabling the GameplayPanel
			if (LastType == 1) {                          // If it was a robot
				TransGamePlay.SetActive (false);		
				TransformerCamera.SetActive (false);
				RCC_Camere.SetActive (true);
				RCC_Canvas.SetActive (true);
				MiniMap.GetComponent<MapCanvasController> ().playerTransform = CarRunning.transform;
				SweatchWeaponButton.SetActive (false);
				
				
			} else if (LastType == 3) {                 // If it was a flying car
				RCC_Camere.SetActive (true);
				RCC_Canvas.SetActive (true);
				MiniMap.GetComponent<MapCanvasController> ().playerTransform = CarRunning.transform;
				AirCamera.SetActive (false);
				AirGamePlay.SetActive (false);
				FlyCarButton.SetActive (false);
				SweatchWeaponButton.SetActive (false);
				
				
			} else if (LastType == 2) {                    // If it was a car
				RCC_Camere.SetActive (false);
				RCC_Canvas.SetActive (false);
				AirCamera.SetActive (true);
				AirGamePlay.SetActive (true);
				MiniMap.GetComponent<MapCanvasController> ().playerTransform = CarFlying.transform;
				SweatchWeaponButton.SetActive (true);

            } else if (LastType == 4){                             //// A flying robot
				TransGamePlay.SetActive (true);
				TransformerCamera.SetActive (true);
				RCC_Camere.SetActive (false);
				RCC_Canvas.SetActive (false);
				MiniMap.GetComponent<MapCanvasController> ().playerTransform = TrasformerPlayers [curPlayer - 1].transform;
				SweatchWeaponButton.SetActive (true);
			}
			ChangeEventCall = false;
			
		}
	}
	
	
	// Button click to change from Robot to Car
	public void btnCarToTransformer(){
		PlaySound (0);    
		RCC_Canvas.SetActive (false);
		RotatingCars [curPlayer - 1].transform.position = CarRunning.transform.position;
		RotatingCars [curPlayer - 1].transform.rotation = CarRunning.transform.rotation;
		RotatingCars [curPlayer - 1].SetActive (true);
		CarRunning.SetActive (false);
		// The car is hidden at once and destroyed only after 10 seconds; LastType 4 makes the next
		// change event restore the robot view.
		Destroy (CarRunning, 10);
		LastType = 4;                                // Netx time we would be transformed to a flying person
	}

	 
	public void switchWeapons()    ///////       The Sweatch Weapon button
	{
		// Toggles between weapon 0 and 1, and any value other than 1 becomes 1; in car form (type
		// 2) nothing changes.
		if (CurPlayerType == 1) {
			if (TrasformerPlayers [curPlayer - 1].GetComponent<HeroWeapon> ().CurrentWeapon == 1) {
				TrasformerPlayers [curPlayer - 1].GetComponent<HeroWeapon> ().CurrentWeapon = 0;
			} else {
				TrasformerPlayers [curPlayer - 1].GetComponent<HeroWeapon> ().CurrentWeapon = 1;
			}

		} else if (CurPlayerType == 3) {
			if (CarFlying.GetComponent<WeaponController> ().CurrentWeapon == 1) {
				CarFlying.GetComponent<WeaponController> ().CurrentWeapon = 0;
			} else {
				CarFlying.GetComponent<WeaponController> ().CurrentWeapon = 1;
			}
		}
	}


// ------------------ Converting car to FlyCar
	public void CarToFlyCar(){
		TransGamePlay.SetActive (false);
		RCC_Canvas.SetActive (false);
		
		
		Vector3 pos = CarRunning.transform.position;
		
		// The flying car appears 10 units above the ground car.
		pos.y = pos.y + 10;
		
		FlyingCars [curPlayer - 1].transform.position = pos;
		
		FlyingCars [curPlayer - 1].transform.rotation = CarRunning.transform.rotation;
		
		CurPlayerType = 3;                     //  TYpe of player changes  --- From normal car to FlyCar    
		
		FlyCarButton.SetActive (true);
		
		TouchController.PlayerState = 3;      // To change the Joysticks and mouse
		// Tells TouchController to swap joysticks for the new PlayerState.
		TouchController.ChangeOccour = true;
		
		LastType = 2;      //FlyCar
		
		ChangeEventCall = true;
		CarRunning.SetActive (false);
		// The delayed Destroy keeps CarRunning readable, so its rotation can still be used on the
		// next line.
		Destroy (CarRunning, 10);
		CarFlying = Instantiate (FlyingCars [curPlayer - 1], pos, CarRunning.transform.rotation) as GameObject;   // Generating Flying car at desired location
		// The air camera follows the new instance, not the prefab entry.
		AirCamera.GetComponent<FlightView> ().Target = CarFlying;
		Debug.Log ("Last ");
		
	}
	
	//---------------------    changing Car to flyCar
	public void FlyCarToCar(){
		// The new car takes the flying car's pose, and the RCC camera is retargeted before the
		// change event runs.
		CarRunning = Instantiate (CarPlayers [curPlayer - 1], CarFlying.transform.position, CarFlying.transform.rotation) as GameObject;
		RCC_Camere.GetComponent<RCC_Camera> ().playerCar = CarRunning.transform;
		CurPlayerType = 2;               // Changing from Flycar to car  
		LastType = 3;
		TouchController.PlayerState = 2;
		TouchController.ChangeOccour = true;
		ChangeEventCall = true;
		CarFlying.SetActive (false);
		// The flying car is hidden now and removed after 5 seconds.
		Destroy (CarFlying, 5);
	}

	//-----------------   Next Method from level comeplete
	public void btn_Next(){
		// Level lives in Preferences, so the incremented value survives the reload of this same
		// scene.
		Preferences.Instance.Level++;
		
		Application.LoadLevel(Application.loadedLevel);

	}


	//-------- Back to Android home menu
	public void btn_MainMenu(){
		Application.LoadLevel("MainMenu");
	}


	// ------ Restart method 
	public void btn_Replay(){
		Application.LoadLevel(Application.loadedLevel);
	}


	//-----to pause
	public void btn_pause(){
		GamePaused = true;
		
		AudioListener.pause=true;
		
		// Both branches freeze time and swap panels; car form also swaps the RCC camera for the
		// transformer camera, and btn_resume reverses that.
		if (CurPlayerType!=2) {
			Time.timeScale=0f;
			pausePanel.SetActive(true);
			GamePlayPanel.SetActive(false);
			RCCPanel.SetActive(false);
			ControlFreek.SetActive(false);
		} else {
			RCC_Camere.SetActive (false);
			TransformerCamera.SetActive (true);
			Time.timeScale=0f;
			pausePanel.SetActive(true);
			GamePlayPanel.SetActive(false);
			RCCPanel.SetActive(false);
			ControlFreek.SetActive(false);
		}
	}
	
	
	//------------method to resume
	public void btn_resume(){
		GamePaused = false;
		
		AudioListener.pause = false;
		
		if (CurPlayerType == 2) {
			Time.timeScale = 1;
			TransformerCamera.SetActive (false);
			pausePanel.SetActive (false);
			GamePlayPanel.SetActive (true);
			RCC_Camere.SetActive (true);
			RCCPanel.SetActive (true);
		} else {
			Time.timeScale = 1;
			pausePanel.SetActive (false);
			GamePlayPanel.SetActive (true);
			ControlFreek.SetActive (true);
		}
	}
	
	//------------- to clear the ad and level complete 
	public void btn_Skip(){
		// Tries the Unity Ads rewarded video first, with HandleShowResult deciding the reward;
		// failing that it plays a Vungle ad and sets static InitializeVungle fields instead of
		// skipping here.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else if (Vungle.isAdvertAvailable ()) {
			Vungle.playAd (true, "TestTag", 6);
			InitializeVungle.rewardedAd = true;
			InitializeVungle.value = 3;
		}
	}

	void HandleShowResult (ShowResult result)
	{
		// Only a finished video grants the skip; skipped or failed ads just log.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			SuccessSkipVideo ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	public void SuccessSkipVideo(){
		// Unlocks one more level only when the player is on the highest unlocked level: Level 4,
		// LevelUnlock 4, totalLevels 10 gives LevelUnlock 5, while replaying level 2 leaves it
		// unchanged.
		if ( Preferences.Instance.Level==Preferences.Instance.LevelUnlock && Preferences.Instance.LevelUnlock<totalLevels ){
			Preferences.Instance.LevelUnlock++;		
		}
		Preferences.Instance.Level++;
		Application.LoadLevel(Application.loadedLevel);

	}

	public void btn_Rate(){
		RateUsPanel.SetActive(false);
		LevelComplete.SetActive (true);
		// Opens the store page built from the app's bundle identifier after revealing the
		// level-complete panel.
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier); 
	}
	
	public void btnRateLatter(){
		RateUsPanel.SetActive(false);
		LevelComplete.SetActive (true);
	}
		
	public void GameOverFunc(){
		// GamePaused is set at once, while the panels appear when the coroutine resumes a second
		// later.
		GamePaused = true;
		StartCoroutine (waitGameOver());
	}
	
  public void levelComplete(){
		GamePaused = true;
		StartCoroutine (waitlevelComplete());
	}
	
	/// <summary>
	/// timeScale is still 1 during the scaled one-second wait; it is set to 0 only after the panel
	/// shows, or the wait would never finish.
	/// </summary>
	IEnumerator WaitTimeUp (){
		GamePaused = true;
		
		// Only the car form needs its camera swapped before the time-up panel.
		if (CurPlayerType != 2) {
		} else {
			RCC_Camere.SetActive (false);
			TransformerCamera.SetActive (true);
		}
		Preferences.Instance.Coins += 50;
		yield return new WaitForSeconds (1f);
		TimeUpPanel.SetActive (true);
		
		
		
		Time.timeScale = 0f;
		
		
	}
	
	IEnumerator waitlevelComplete (){
		
		Debug.Log("Level Complete");
		// The 50 coins are added before the delay.
		Preferences.Instance.Coins += 50;
		yield return new WaitForSeconds (1f);
		
		if ( Preferences.Instance.Level==Preferences.Instance.LevelUnlock && Preferences.Instance.LevelUnlock<totalLevels ){
			Preferences.Instance.LevelUnlock++;
			
			
		}
		
		if (CurPlayerType != 2) {
			Time.timeScale=0f;
		} else {
			RCC_Camere.SetActive (false);
			TransformerCamera.SetActive (true);
			Time.timeScale=0f;
		}
		AudioListener.pause=true;
		
		// With RateUs 0 the rate panel comes first, and both of its buttons then reveal
		// LevelComplete.
		if(Preferences.Instance.RateUs == 0){
			RateUsPanel.SetActive(true);
		} else {
			LevelComplete.SetActive(true);
		}
		
		
		GamePlayPanel.SetActive(false);
		RCCPanel.SetActive(false);
		ControlFreek.SetActive(false);
		// On the last level there is no next level, so the next button is hidden.
		if (Preferences.Instance.Level>=totalLevels){
			nextButton.SetActive(false);
			
		}
		
	}
	
	
	
	IEnumerator waitGameOver (){
		
		// Audio is paused before the one-second wait here, unlike the level-complete path.
		AudioListener.pause = true;
		yield return new WaitForSeconds (1f);
		if (CurPlayerType != 2) {
			Time.timeScale=0f;
		} else {
			RCC_Camere.SetActive (false);
			TransformerCamera.SetActive (true);
			Time.timeScale=0f;
		}
		GameOver.SetActive(true);
		GamePlayPanel.SetActive(false);
		RCCPanel.SetActive(false);
		ControlFreek.SetActive(false);
		// Skipping is disabled on the last level.
		if (Preferences.Instance.Level>=totalLevels){
			btnSkip.SetActive(false);
		}
	}
	
	
	public void PlaySound(int Index){
		// Index must be within BtnClickClip; the handlers here use clip 0.
		srcBtnClick.clip = BtnClickClip [Index];
		srcBtnClick.Play ();
	}
}
