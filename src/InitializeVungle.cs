/*
 * Two static fields, a flag and a number, and no code.
 */
using UnityEngine;

public class InitializeVungle : MonoBehaviour {
	public static bool rewardedAd;
	public static int value;
}
