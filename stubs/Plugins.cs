// Stand-ins for the input, camera, minimap and flight plug-ins: each holds the one member that the
// game scripts use.
using System.Collections.Generic;
using UnityEngine;

public class CFInput : MonoBehaviour {
	static Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int> ();

	// The host presses a key; it is down in the next frame.
	public static void Press (KeyCode key) {
		pressed [key] = Time.frameCount + 1;
	}

	public static bool GetKeyDown (KeyCode key) {
		return pressed.ContainsKey (key) && pressed [key] == Time.frameCount;
	}
}

public class RCC_Camera : MonoBehaviour {
	public Transform playerCar;
}

public class MapCanvasController : MonoBehaviour {
	public Transform playerTransform;
}

public class FlightView : MonoBehaviour {
	public GameObject Target;
}

public class WeaponController : MonoBehaviour {
	public int CurrentWeapon;
}
