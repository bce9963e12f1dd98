/*
 * Builds the scene at start from the saved level and player choices. In GameMode 2 it activates
 * the chosen level, turns on the intro camera, sets the animator's "Level" value and moves the
 * chosen player to that level's spawn point. In any other mode it enables the main camera and the
 * chosen player.
 */
using UnityEngine;

public class levelManager : MonoBehaviour {
	[Header("Level To Active")]
	public GameObject[] Levels;
	[Header("Players")]
	public GameObject[] Players;
	[Header("Spawning points Players")]
	public GameObject[] spawningPoints;

	private int curLevel, selectedPlayer;
	public GameObject LevelOnCamera;
	public Animator LevelOnAnim;
	public GameObject mainCamera;
	// Use this for initialization
	void Start () {

		curLevel = Preferences.Instance.Level;
		// Both values are 1-based, so Level 3 uses Levels[2] and spawningPoints[2]. A stored 0,
		// which is Load's default for Itemselected, gives index -1 and throws
		// IndexOutOfRangeException.
		selectedPlayer = Preferences.Instance.Itemselected;

		LevelOnAnim = LevelOnCamera.GetComponent<Animator>();




		Debug.Log ("Level "+curLevel);
		Debug.Log ("Mode "+Preferences.Instance.GameMode);	


		if(Preferences.Instance.GameMode == 2){


			Levels [curLevel-1].SetActive (true);
			LevelOnCamera.SetActive(true);
			LevelOnAnim.SetInteger("Level",curLevel);

			Players [selectedPlayer-1].transform.position = spawningPoints[curLevel-1].transform.position;
			Players [selectedPlayer-1].transform.rotation = spawningPoints[curLevel-1].transform.rotation;


		} else {
			mainCamera.SetActive(true);
			LevelOnCamera.SetActive(false);

			Players [selectedPlayer-1].SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Preferences.Instance.GameMode == 1 ){




		}



	}
}
