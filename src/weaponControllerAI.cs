/*
 * Holds one flag, StartFire, which the enemy tests read.
 */
using UnityEngine;

public class weaponControllerAI : MonoBehaviour {
	public bool StartFire;
}
