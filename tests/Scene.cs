using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from the default settings, kept in a file of the tests' own, and drives the scenes
// through the program's own commands.
public class Scene {
	static Scene () {
		Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", Path.GetTempFileName ());
	}

	public Scene () {
		Preferences.Instance.Reset ();
		Advertisement.nextResult = ShowResult.Finished;
	}

	protected static void Run (params string[] lines) {
		foreach (string line in lines) {
			Program.Run (line);
		}
	}

	protected static GameObject O (string name) {
		return Engine.Objects.LastOrDefault (g => g.name == name);
	}

	// A round with player 1: mode 1 free, 2 levels.
	protected static MyGameManager Round (int mode, int level = 1, int unlocked = 1) {
		Run ("pref GameMode " + mode, "pref Level " + level, "pref LevelUnlock " + unlocked, "pref Itemselected 1", "load Gameplay");
		return O ("GameManager").GetComponent<MyGameManager> ();
	}
}
