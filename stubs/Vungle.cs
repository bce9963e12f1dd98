// Stand-in for the Vungle ad plug-in, an ad service that is not rebuilt: no ad is cached here.
using UnityEngine;

public class Vungle {
	public static bool isAdvertAvailable () {
		return false;
	}

	public static void playAd (bool incentivized, string user, int orientation) {
		Debug.Log ("Vungle ad " + user);
	}
}
