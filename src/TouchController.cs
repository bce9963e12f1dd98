using UnityEngine;

public class TouchController : MonoBehaviour {
	[Header("Controls for the robot, the car and the flying car")]
	public GameObject[] Controls;
	public static int PlayerState;
	public static bool ChangeOccour;

	// Shows the control set of PlayerState (1 robot, 2 car, 3 flying car) when a change is raised.
	void Update () {
		if (ChangeOccour) {
			for (int i = 0; i < Controls.Length; i++) {
				Controls [i].SetActive (i == PlayerState - 1);
			}
			ChangeOccour = false;
		}
	}
}
