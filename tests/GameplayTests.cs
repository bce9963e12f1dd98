/*
 * Plays the Gameplay scene through Program.Run commands, as a player would, and checks what
 * MyGameManager shows and stores: panels, HUD texts, Time.timeScale, AudioListener.pause,
 * Preferences, and the robots and cars it swaps in and destroys. Time.timeScale, Preferences and
 * MyGameManager's statics are shared by all tests in one process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameplayTests : Scene {
	[Fact]
	public void LevelRoundShowsTheLevelAndTheChosenPlayer () {
		// Preferences are set before the load so the scene reads them when built; 'wait 1.5' then
		// runs 15 frames.
		Run ("pref GameMode 2", "pref Level 2", "pref Itemselected 2", "load Gameplay", "wait 1.5");
		MyGameManager m = O ("GameManager").GetComponent<MyGameManager> ();
		Assert.True (O ("Levels2").activeSelf && O ("LevelOnCamera").activeSelf && O ("TrasformerPlayers2").activeSelf);
		Assert.False (O ("Levels1").activeSelf || O ("TrasformerPlayers1").activeSelf);
		Assert.Equal (2, O ("LevelOnCamera").GetComponent<Animator> ().GetInteger ("Level"));
		// Spawning point 2 sits at (10, 0, 0), set by Program.Gameplay.
		Assert.Equal (O ("spawningPoints2").transform.position, O ("TrasformerPlayers2").transform.position);
		Assert.Same (O ("CarPlayers2").transform, m.RCC_Camere.GetComponent<RCC_Camera> ().playerCar);
		Assert.Same (O ("TrasformerPlayers2").transform, m.MiniMap.GetComponent<MapCanvasController> ().playerTransform);
		Assert.Equal ("2/2", m.RoboEnmyTxt.text);
		Assert.Equal ("1/1", m.FlyEnmyTxt.text);
		Assert.Equal ("00:01", m.TimeForGame.text);
	}

	[Fact]
	public void FreeRoundCountsDownFromThreeMinutes () {
		MyGameManager m = Round (1);
		Assert.True (m.FreeModeLevel.activeSelf && O ("mainCamera").activeSelf && O ("TrasformerPlayers1").activeSelf);
		Assert.False (O ("LevelOnCamera").activeSelf);
		Assert.Equal ("03:00", m.TimeForGame.text);
		Run ("wait 0.1");
		// One 0.1 s frame takes 03:00 to 02:59, so a second counts as gone once any part of it has
		// passed.
		Assert.Equal ("02:59", m.TimeForGame.text);
	}

	[Fact]
	public void HudFollowsHealthAndEnemiesLeft () {
		MyGameManager m = Round (2);
		// One robot of two is left, and the slider follows health down by the hit of 100.
		Run ("kill RoboEnemy", "hit 100", "wait 0.1");
		Assert.Equal (400, m.PlayerHSlider.value);
		Assert.Equal ("1/2", m.RoboEnmyTxt.text);
	}

	[Fact]
	public void ClearingTheLevelCompletesItOnce () {
		MyGameManager m = Round (2);
		// Level 1 has two robots and one flyer, so three kills clear it; half a second later the
		// coins are paid but the time scale still runs.
		Run ("kill RoboEnemy", "kill RoboEnemy", "kill FlyEnemy", "wait 0.5");
		Assert.Equal (50, Preferences.Instance.Coins);
		Assert.Equal (1, Time.timeScale);
		Run ("wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause && m.RateUsPanel.activeSelf && m.nextButton.activeSelf);
		Assert.False (m.LevelComplete.activeSelf || m.GamePlayPanel.activeSelf || m.RCCPanel.activeSelf || m.ControlFreek.activeSelf);
		Assert.Equal (2, Preferences.Instance.LevelUnlock);
		// Two more seconds leave Coins at 50, so the reward is paid once.
		Run ("wait 2");
		Assert.Equal (50, Preferences.Instance.Coins);
	}

	// Replaying a lower level unlocks nothing; the last level unlocks nothing and hides Next.
	[Theory]
	[InlineData (1, 2, 1, 2)]
	[InlineData (3, 3, 0, 3)]
	public void UnlockRuleAndEndPanels (int level, int unlocked, int rateUs, int expected) {
		// (1, 2, 1, 2) replays level 1 with two unlocked and RateUs 1, so LevelComplete shows; (3,
		// 3, 0, 3) finishes the last level with RateUs 0, so the rate panel shows and Next is
		// hidden.
		Run ("pref RateUs " + rateUs);
		MyGameManager m = Round (2, level, unlocked);
		Run ("kill RoboEnemy", "kill RoboEnemy", "kill FlyEnemy", "wait 1.5");
		Assert.Equal (expected, Preferences.Instance.LevelUnlock);
		Assert.Equal (rateUs == 0, m.RateUsPanel.activeSelf);
		Assert.Equal (rateUs != 0, m.LevelComplete.activeSelf);
		Assert.Equal (level < 3, m.nextButton.activeSelf);
	}

	[Fact]
	public void FreeModeEndsOnlyWhenTimeIsUp () {
		MyGameManager m = Round (1);
		// Free mode's one robot and one flyer are killed, yet the round goes on until its three
		// minutes are up.
		Run ("kill RoboEnemy", "kill FlyEnemy", "wait 179.5");
		Assert.False (MyGameManager.GameEnd);
		Run ("wait 1");
		Assert.False (m.GamePlayPanel.activeSelf || m.ControlFreek.activeSelf || m.RCCPanel.activeSelf || m.TimeUpPanel.activeSelf);
		// The coins are paid within the second after time runs out, a second before the
		// TimeUpPanel shows.
		Assert.Equal (50, Preferences.Instance.Coins);
		Run ("wait 1");
		Assert.True (m.TimeUpPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (3)]
	public void NoHealthLeftIsGameOver (int level) {
		MyGameManager m = Round (2, level, level);
		// 'hit 500' empties health; the panel is not up after 0.5 s but is by 1.5 s, and level 3,
		// the last, hides the skip button.
		Run ("hit 500", "wait 0.5");
		Assert.Equal (1, Time.timeScale);
		Assert.False (m.GameOver.activeSelf);
		Run ("wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (m.GameOver.activeSelf);
		Assert.False (m.GamePlayPanel.activeSelf);
		Assert.Equal (level < 3, m.btnSkip.activeSelf);
	}

	[Fact]
	public void KeyETurnsTheRobotIntoTheCar () {
		MyGameManager m = Round (2);
		// LastType is set first to check that the change writes 1 over it; key E counts in the
		// following frame.
		Run ("pref LastType 3", "move TrasformerPlayers1 1 2 3", "key E", "wait 0.1");
		Assert.True (O ("RotatingTransformer1").activeSelf && O ("RoboRotater1").activeSelf && m.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (new Vector3 (1, 2, 3), O ("RotatingTransformer1").transform.position);
		Assert.False (O ("TrasformerPlayers1").activeSelf);
		Assert.Equal (1, MyGameManager.LastType);
	}

	[Fact]
	public void CarToRobotButton () {
		MyGameManager m = Round (2);
		GameObject car = m.CarRunning;
		// click runs at once, with no frame, so the swap is done within the command.
		Run ("move CarRunning 4 0 4", "click btnCarToTransformer");
		Assert.True (O ("RotatingCars1").activeSelf);
		Assert.Equal (new Vector3 (4, 0, 4), O ("RotatingCars1").transform.position);
		Assert.False (car.activeSelf);
		Assert.Equal (4, MyGameManager.LastType);
		// The old car stays between 9.5 and 10.5 seconds before it leaves the scene.
		Run ("wait 9.5");
		Assert.Contains (car, Engine.Objects);
		Run ("wait 1");
		Assert.DoesNotContain (car, Engine.Objects);
	}

	[Fact]
	public void CarToFlyingCar () {
		MyGameManager m = Round (2);
		GameObject car = m.CarRunning;
		Run ("move CarRunning 4 0 4", "click CarToFlyCar", "wait 0.1");
		// The flying car is a clone of FlyingCars1, named by Instantiate, and put 10 units above
		// the car.
		Assert.Equal ("FlyingCars1(Clone)", m.CarFlying.name);
		Assert.Equal (new Vector3 (4, 10, 4), m.CarFlying.transform.position);
		Assert.Same (m.CarFlying, m.AirCamera.GetComponent<FlightView> ().Target);
		Assert.True (O ("Controls3").activeSelf && m.AirCamera.activeSelf && m.AirGamePlay.activeSelf);
		Assert.False (O ("Controls1").activeSelf || m.RCC_Camere.activeSelf);
		Assert.Equal (3, MyGameManager.CurPlayerType);
		Run ("wait 10");
		Assert.DoesNotContain (car, Engine.Objects);
	}

	[Fact]
	public void KeyTTurnsTheFlyingCarBackIntoACar () {
		MyGameManager m = Round (2);
		// The clone is moved by its name; Find takes the newest object of that name.
		Run ("click CarToFlyCar", "wait 0.1", "move FlyingCars1(Clone) 7 20 7", "key T", "wait 0.1");
		GameObject flying = O ("FlyingCars1(Clone)");
		Assert.Equal ("CarPlayers1(Clone)", m.CarRunning.name);
		Assert.Equal (new Vector3 (7, 20, 7), m.CarRunning.transform.position);
		Assert.Same (m.CarRunning.transform, m.RCC_Camere.GetComponent<RCC_Camera> ().playerCar);
		Assert.True (O ("Controls2").activeSelf && m.RCC_Camere.activeSelf && m.RCC_Canvas.activeSelf);
		Assert.False (m.AirCamera.activeSelf || flying.activeSelf);
		Assert.Equal (2, MyGameManager.CurPlayerType);
		Run ("wait 5");
		Assert.DoesNotContain (flying, Engine.Objects);
	}

	// LastType 2 and 3 are raised by the flying car's two tests above.
	[Fact]
	public void ChangeEventSwapsCameraCanvasAndMinimap () {
		MyGameManager m = Round (2);
		MapCanvasController map = m.MiniMap.GetComponent<MapCanvasController> ();
		// One frame lets the manager handle the raised ChangeEventCall and clear it.
		Run ("pref LastType 1", "pref ChangeEventCall True", "wait 0.1");
		Assert.True (m.RCC_Camere.activeSelf && m.RCC_Canvas.activeSelf);
		Assert.False (m.TransformerCamera.activeSelf || m.SweatchWeaponButton.activeSelf || MyGameManager.ChangeEventCall);
		Assert.Same (m.CarRunning.transform, map.playerTransform);
		Run ("pref LastType 4", "pref ChangeEventCall True", "wait 0.1");
		Assert.True (m.TransformerCamera.activeSelf && m.SweatchWeaponButton.activeSelf);
		Assert.False (m.RCC_Camere.activeSelf);
		Assert.Same (O ("TrasformerPlayers1").transform, map.playerTransform);
	}

	[Fact]
	public void SwitchWeaponsTogglesTheRobotsOrTheFlyingCars () {
		MyGameManager m = Round (2);
		HeroWeapon robot = O ("TrasformerPlayers1").GetComponent<HeroWeapon> ();
		Run ("click switchWeapons");
		Assert.Equal (1, robot.CurrentWeapon);
		// A second switch returns the robot to weapon 0; the third, in the flying car, moves only
		// that car's weapon.
		Run ("click switchWeapons", "click CarToFlyCar", "click switchWeapons");
		WeaponController flying = m.CarFlying.GetComponent<WeaponController> ();
		Assert.Equal (0, robot.CurrentWeapon);
		Assert.Equal (1, flying.CurrentWeapon);
		// Back in the car, switching changes neither weapon.
		Run ("click FlyCarToCar", "click switchWeapons");
		Assert.Equal (0, robot.CurrentWeapon);
		Assert.Equal (1, flying.CurrentWeapon);
	}

	[Fact]
	public void PauseAndResume () {
		MyGameManager m = Round (2);
		Run ("click btn_pause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause && m.pausePanel.activeSelf);
		Run ("click btn_resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause || m.pausePanel.activeSelf);
		Assert.True (m.ControlFreek.activeSelf);
		// Pausing in the car hides its camera and shows TransformerCamera; resuming brings the
		// car's camera and panel back.
		Run ("click CarToFlyCar", "click FlyCarToCar", "wait 0.1", "click btn_pause");
		Assert.False (m.RCC_Camere.activeSelf);
		Assert.True (m.TransformerCamera.activeSelf);
		Run ("click btn_resume");
		Assert.True (m.RCC_Camere.activeSelf && m.RCCPanel.activeSelf);
		Assert.False (m.TransformerCamera.activeSelf);
	}

	[Fact]
	public void NextReplayAndMainMenuLoadScenes () {
		Round (2);
		Run ("click btn_Next");
		Assert.Equal (2, Preferences.Instance.Level);
		Assert.True (O ("Levels2").activeSelf);
		GameObject manager = O ("GameManager");
		Run ("click btn_Replay");
		// Replay rebuilds the scene, so GameManager is a new object.
		Assert.NotSame (manager, O ("GameManager"));
		Assert.True (O ("Levels2").activeSelf);
		Run ("click btn_MainMenu");
		// The main menu is scene 0 in the list Program sets.
		Assert.Equal (0, Application.loadedLevel);
		Assert.NotNull (O ("StoreSelection"));
	}

	[Theory]
	[InlineData ("Finished", 2)]
	[InlineData ("Skipped", 1)]
	[InlineData ("Failed", 1)]
	public void SkipByRewardedAd (string result, int level) {
		Round (2);
		GameObject manager = O ("GameManager");
		// Only a finished ad skips: level and unlock move to 2 and the scene is rebuilt; Skipped
		// and Failed leave level 1 and the same scene.
		Run ("ad " + result, "click btn_Skip");
		Assert.Equal (level, Preferences.Instance.Level);
		Assert.Equal (level, Preferences.Instance.LevelUnlock);
		Assert.Equal (level == 2, manager != O ("GameManager"));
	}

	[Fact]
	public void RateOpensTheStorePageAndLaterSkipsIt () {
		MyGameManager m = Round (2);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		// OpenURL prints in the stub, so the store link is read from the console.
		Console.SetOut (output);
		Run ("click btn_Rate");
		Console.SetOut (console);
		Assert.Contains ("market://details?id=" + Application.bundleIdentifier, output.ToString ());
		Assert.False (m.RateUsPanel.activeSelf);
		Assert.True (m.LevelComplete.activeSelf);
		// The panels are put back by hand to check that Rate Later also swaps the rate panel for
		// LevelComplete.
		m.RateUsPanel.SetActive (true);
		m.LevelComplete.SetActive (false);
		Run ("click btnRateLatter");
		Assert.False (m.RateUsPanel.activeSelf);
		Assert.True (m.LevelComplete.activeSelf);
	}

	[Fact]
	public void ButtonClickPlaysTheClickSound () {
		MyGameManager m = Round (2);
		// The trailing 0 goes to PlaySound as an int argument.
		Run ("click PlaySound 0");
		Assert.Equal ("click", m.GetComponent<AudioSource> ().clip.name);
		Assert.True (m.GetComponent<AudioSource> ().isPlaying);
	}
}
