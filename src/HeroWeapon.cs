/*
 * Holds only CurrentWeapon, an int starting at 0.
 */
using UnityEngine;

public class HeroWeapon : MonoBehaviour {
	public int CurrentWeapon;
}
