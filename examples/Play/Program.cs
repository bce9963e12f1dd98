// Does Unity's part for the game scripts: builds the scenes in code as their scene files would,
// runs frames through the engine stand-in and takes the player's typed commands, one a line.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

public class Program {
	/// <summary>
	/// Runs before Main or any other use of Program, so every LoadLevel, even one a game script
	/// makes, finds the scene list and rebuilds through Build.
	/// </summary>
	static Program () {
		Application.levels = new[] { "MainMenu", "Gameplay" };
		Application.build = Build;
	}

	public static void Main (string[] args) {
		// With no argument the menu scene is built; a name not in the list only logs an error and
		// builds nothing.
		Application.LoadLevel (args.Length > 0 ? args [0] : "MainMenu");
		// Frames run only on a wait command or when a scene is built, so between commands no time
		// passes.
		for (string line; (line = Console.ReadLine ()) != null; ) {
			Run (line);
		}
	}

	public static void Run (string line) {
		// Empty words are dropped, so a blank line gives no words and does nothing.
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w [0]) {
			case "": break;
			case "pref": Pref (w [1], w [2]); break;
			case "load": Application.LoadLevel (w [1]); break;
			// Later words become int arguments: 'click PlaySound 0' calls PlaySound(0); a word
			// that is not a number throws and is reported.
			case "click": Click (w [1], w.Skip (2).Select (a => (object)int.Parse (a)).ToArray ()); break;
			// Key names match case-insensitively; Press marks the key down only in the next frame,
			// so a wait must follow.
			case "key": CFInput.Press ((KeyCode)Enum.Parse (typeof (KeyCode), w [1], true)); break;
			case "wait":
				// Runs 0.1 s frames, the count rounded: 'wait 0.5' gives 5 frames and 'wait 0.04'
				// none; the engine scales each frame by timeScale.
				for (int i = (int)Math.Round (float.Parse (w [1]) / 0.1f); i > 0; i--) {
					Engine.Frame (0.1f);
				}
				break;
			case "move": Find (w [1]).transform.position = new Vector3 (float.Parse (w [2]), float.Parse (w [3]), float.Parse (w [4])); break;
			// Removes the first active object with the tag at once; with none, First throws and
			// the command is reported.
			case "kill": UnityEngine.Object.Destroy (GameObject.FindGameObjectsWithTag (w [1]).First ()); break;
			case "hit": MyGameManager.PlayerHealth -= int.Parse (w [1]); break;
			case "ad": Advertisement.nextResult = (ShowResult)Enum.Parse (typeof (ShowResult), w [1], true); break;
			case "show":
				if (w.Length > 1) {
					Show (Find (w [1]));
				} else {
					Show ();
				}
				break;
			default: Console.WriteLine ("unknown command " + w [0]); break;
			}
		} catch (Exception e) {
			// Missing words, bad numbers and exceptions from reflected calls land here;
			// GetBaseException gives the innermost cause rather than the reflection wrapper.
			Console.WriteLine ("cannot do '" + line + "': " + e.GetBaseException ().Message);
		}
	}

	// A Preferences value, as the menus set it, or a static of MyGameManager, as another script does.
	static void Pref (string name, string value) {
		// A Preferences property wins over a MyGameManager field of the same name; ChangeType
		// turns the text into the member's type, as 'True' into a bool.
		PropertyInfo p = typeof (Preferences).GetProperty (name);
		FieldInfo f = typeof (MyGameManager).GetField (name, BindingFlags.Public | BindingFlags.Static);
		if (p != null) {
			p.SetValue (Preferences.Instance, Convert.ChangeType (value, p.PropertyType));
		} else if (f != null) {
			f.SetValue (null, Convert.ChangeType (value, f.FieldType));
		} else {
			Console.WriteLine ("no setting " + name);
		}
	}

	// As a UI button does: the public method of that name on the scene's behaviours.
	static void Click (string method, object[] args) {
		// Searches every behaviour in scene order, inactive objects too, and takes the first whose
		// type has a public method of that name.
		MonoBehaviour b = Engine.Objects.SelectMany (g => g.GetComponents<MonoBehaviour> ()).FirstOrDefault (c => c.GetType ().GetMethod (method) != null);
		if (b == null) {
			Console.WriteLine ("no button " + method);
		} else {
			b.GetType ().GetMethod (method).Invoke (b, args);
		}
	}

	static GameObject Find (string name) {
		// The last-created object of that name wins, as a later clone over an earlier one.
		GameObject g = Engine.Objects.LastOrDefault (o => o.name == name);
		if (g == null) {
			throw new ArgumentException ("no object " + name);
		}
		return g;
	}

	static void Show () {
		Console.WriteLine ("scene " + Application.levels [Application.loadedLevel] + ", timeScale " + Time.timeScale + ", AudioListener.pause " + AudioListener.pause + ", TouchController.PlayerState " + TouchController.PlayerState);
		Console.WriteLine ("active: " + string.Join (" ", Engine.Objects.Where (g => g.activeInHierarchy)));
		foreach (FieldInfo f in typeof (MyGameManager).GetFields (BindingFlags.Public | BindingFlags.Static)) {
			Console.WriteLine ("MyGameManager." + f.Name + " " + f.GetValue (null));
		}
		foreach (PropertyInfo p in typeof (Preferences).GetProperties (BindingFlags.Public | BindingFlags.Instance)) {
			Console.WriteLine (p.Name + " " + p.GetValue (Preferences.Instance));
		}
	}

	static void Show (GameObject g) {
		Console.WriteLine (g.name + (g.activeSelf ? " active" : " inactive") + " at " + g.transform.position + ", rotation " + g.transform.rotation);
		foreach (Component c in g.GetComponents<Component> ()) {
			Console.Write ("  " + c.GetType ().Name + ":");
			foreach (FieldInfo f in c.GetType ().GetFields ()) {
				object v = f.GetValue (c);
				IDictionary d = v as IDictionary;
				// Arrays and the gameObject and name fields are skipped; a dictionary such as
				// Animator's parameters prints as key:value pairs.
				if (!(v is Array) && f.Name != "gameObject" && f.Name != "name") {
					Console.Write (" " + f.Name + "=" + (d == null ? v : string.Join (",", d.Keys.Cast<object> ().Select (k => k + ":" + d [k]))));
				}
			}
			Console.WriteLine ();
		}
	}

	static void Build (string scene) {
		if (scene == "MainMenu") {
			StoreSelection store = new GameObject ("StoreSelection").AddComponent<StoreSelection> ();
			// Set before Wire, which fills only null fields, so these arrays are kept.
			store.Videos = new[] { 3, 5, 10 };
			store.Coins = new[] { 100, 250, 600 };
			Wire (store);
			store.MainMenu.SetActive (false);
		} else {
			Gameplay ();
		}
		// A zero-length frame runs each active behaviour's Start and first Update with deltaTime
		// 0, before any command.
		Engine.Frame (0);
	}

	static void Gameplay () {
		levelManager levels = new GameObject ("levelManager").AddComponent<levelManager> ();
		MyGameManager manager = new GameObject ("GameManager").AddComponent<MyGameManager> ();
		manager.gameObject.AddComponent<AudioSource> ();
		manager.BtnClickClip = new[] { new AudioClip { name = "click" } };
		manager.totalLevels = 3;
		// Built before Wire so that Wire does not replace it with a plain object.
		manager.FreeModeLevel = Level ("FreeModeLevel", 1);
		Wire (manager);
		GameObject prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		// Wire made these inactive; turned on under the inactive Prefabs they run no Update and
		// are not found by tag, while their clones, which copy activeSelf but no parent, come out
		// active.
		foreach (GameObject g in manager.CarPlayers.Concat (manager.FlyingCars)) {
			g.SetActive (true);
			g.transform.parent = prefabs.transform;
		}
		foreach (GameObject g in manager.FlyingCars) {
			g.AddComponent<WeaponController> ();
		}
		foreach (GameObject g in manager.TrasformerPlayers) {
			g.AddComponent<HeroWeapon> ();
			g.AddComponent<Collider> ();
			// The Player layer is what a Physics.OverlapBox mask must include to find these
			// Collider objects.
			g.layer = LayerMask.NameToLayer ("Player");
		}
		manager.RCC_Camere.AddComponent<RCC_Camera> ();
		manager.AirCamera.AddComponent<FlightView> ();
		manager.MiniMap.AddComponent<MapCanvasController> ();

		levels.Levels = new GameObject [3];
		levels.spawningPoints = new GameObject [3];
		for (int i = 0; i < 3; i++) {
			levels.Levels [i] = Level ("Levels" + (i + 1), 2);
			// Spawning points sit at x 0, 10 and 20, each parented to its level.
			levels.spawningPoints [i] = Child (levels.Levels [i], "spawningPoints" + (i + 1), 10 * i, 0);
		}
		levels.Players = manager.TrasformerPlayers;
		levels.LevelOnCamera = new GameObject ("LevelOnCamera");
		levels.LevelOnAnim = levels.LevelOnCamera.AddComponent<Animator> ();
		Wire (levels);
		// Find takes the newest object of each name, here the ones Wire has just made.
		foreach (string name in "LevelComplete GameOver pausePanel RateUsPanel TimeUpPanel RCC_Camere AirCamera RCC_Canvas AirGamePlay FlyCarButton CarFlying LevelOnCamera mainCamera".Split (' ')) {
			Find (name).SetActive (false);
		}

		TouchController touch = new GameObject ("TouchController").AddComponent<TouchController> ();
		touch.Controls = Objects ("Controls", 3);
		touch.Controls [0].SetActive (true);
	}

	// A level: its robot enemies and one flying enemy, 50 units ahead.
	static GameObject Level (string name, int robots) {
		GameObject level = new GameObject (name);
		level.SetActive (false);
		for (int i = 0; i < robots; i++) {
			// Robots go to x = 50 * i, z = 50: Levels1RoboEnemy1 at (0, 0, 50), Levels1RoboEnemy2
			// at (50, 0, 50); the flyer goes to (-50, 0, 50).
			Enemy (Child (level, name + "RoboEnemy" + (i + 1), 50 * i, 50), "RoboEnemy");
		}
		Enemy (Child (level, name + "FlyEnemy", -50, 50), "FlyEnemy");
		return level;
	}

	static void Enemy (GameObject enemy, string tag) {
		MonoBehaviour ai;
		enemy.tag = tag;
		if (tag == "RoboEnemy") {
			ai = enemy.AddComponent<FindTargetAndAttack> ();
			enemy.AddComponent<Animator> ();
			enemy.AddComponent<EnemyPetrolling> ();
		} else {
			ai = enemy.AddComponent<FindTargetAndAttackCar> ();
			enemy.AddComponent<EnemyAICarPetrolling> ();
		}
		enemy.AddComponent<weaponControllerAI> ();
		foreach (var field in new[] { Tuple.Create ("viewRange", (object)new Vector3 (10, 5, 10)), Tuple.Create ("waitMin", (object)1f), Tuple.Create ("waitMax", (object)2f), Tuple.Create ("DistanceToResetTarget", (object)20f), Tuple.Create ("DistanceForShooting", (object)10f) }) {
			// Sets these five non-public instance fields of the AI by name; a name the type lacks
			// gives null from GetField and the call throws.
			ai.GetType ().GetField (field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (ai, field.Item2);
		}
	}

	static GameObject Child (GameObject parent, string name, float x, float z) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent.transform;
		// Positions are kept as world positions only, so the object stays here even if its parent
		// moves.
		g.transform.position = new Vector3 (x, 0, z);
		return g;
	}

	static GameObject[] Objects (string name, int count) {
		GameObject[] objects = new GameObject [count];
		for (int i = 0; i < count; i++) {
			objects [i] = new GameObject (name + (i + 1));
			// Names count from 1, as Controls1 to Controls3.
			objects [i].SetActive (false);
		}
		return objects;
	}

	// Fills each field that the inspector would: an object named as the field, with its component.
	static void Wire (MonoBehaviour b) {
		foreach (FieldInfo f in b.GetType ().GetFields ()) {
			// Fields already set are left alone; fields of other types stay unfilled.
			if (f.GetValue (b) != null) {
			} else if (f.FieldType == typeof (GameObject)) {
				f.SetValue (b, new GameObject (f.Name));
			} else if (f.FieldType == typeof (GameObject[])) {
				// An array gets two inactive objects, e.g. CarPlayers1 and CarPlayers2.
				f.SetValue (b, Objects (f.Name, 2));
			} else if (f.FieldType.IsSubclassOf (typeof (Component))) {
				// A component field gets a fresh object named as the field, carrying a new
				// component of the field's type.
				f.SetValue (b, new GameObject (f.Name).AddComponent (f.FieldType));
			}
		}
	}
}
