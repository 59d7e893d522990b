// The host: plays the engine's part for the game's scripts. It builds the scenes as the editor
// would, records which method each button calls, and turns typed commands into clicks, touches and
// frames on the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Maps each Button made through Clickable to the action a click runs. Click looks buttons up
	/// here, and Build drops entries whose buttons are destroyed.
	/// </summary>
	static readonly Dictionary<Button, Action> clicks = new Dictionary<Button, Action> ();
	/// <summary>
	/// Holds every parentless object made through Make; look prints the tree under each one still
	/// alive.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject> ();
	/// <summary>
	/// Keeps the ad object from the last Splash build so that Boot can destroy it before making a
	/// new one.
	/// </summary>
	static GameObject admob;

	public static void Main ()
	{
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Command (line);
	}

	/// <summary>
	/// Drops what an earlier start kept alive, then loads Splash.
	/// </summary>
	public static void Boot ()
	{
		// Destroy is deferred: the old object is removed at the end of the frame that Run starts
		// below, before that same frame builds the new Splash, so only one Admob is found
		// afterwards.
		if (admob)
			UnityEngine.Object.Destroy (admob);
		// The builder is set before the load because the frame that carries out LoadScene calls
		// it.
		SceneManager.Builder = Build;
		// LoadScene only marks Splash as pending; the single frame run next builds it, and its
		// scripts get Awake and Start in the frame after.
		SceneManager.LoadScene ("Splash");
		Engine.Run (0.02f);
	}

	/// <summary>
	/// Runs one typed command, then one frame.
	/// </summary>
	public static void Command (string line)
	{
		// Runs of spaces are dropped, so "  wait   3 " gives the words wait and 3, and an empty
		// line gives no words and falls to the empty case.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words [1] : "";
		switch (words.Length > 0 ? words [0] : "") {
		// Invariant culture makes 0.1 parse the same on any locale. Run rounds to 0.02 s frames,
		// so wait 2.9 is 145 frames, plus the frame added below.
		case "wait": Engine.Run (float.Parse (arg, CultureInfo.InvariantCulture)); break;
		case "click": Click (arg); break;
		case "touch": Touch (arg); break;
		case "load": SceneManager.LoadScene (arg); break;
		case "pref": Pref (arg, words.Length > 2 ? words [2] : null); break;
		case "look":
			foreach (var root in roots)
				if (root)
					Look (root.transform, "");
			break;
		case "": break;
		default: Console.WriteLine ("commands: wait S, click NAME, touch NAME, load SCENE, pref KEY [VALUE], look"); break;
		}
		// This frame lets the command's effects land: a load or a destroy happens at the end of
		// it, and new objects wake at its start.
		Engine.Run (0.02f);
	}

	/// <summary>
	/// Clicks the visible button of that name; a hidden or locked one does nothing.
	/// </summary>
	public static void Click (string name)
	{
		// Find sees only objects active in the hierarchy, so a button under a hidden parent gives
		// null here and the click is ignored.
		var button = GameObject.Find (name)?.GetComponent<Button> ();
		if (button != null && button.interactable)
			clicks [button] ();
	}

	/// <summary>
	/// Moves the active character onto the visible object and runs it into the object's collider.
	/// </summary>
	public static void Touch (string name)
	{
		var target = GameObject.Find (name);
		var player = GameObject.FindGameObjectWithTag ("Player");
		var collider = target?.GetComponent<Collider> ();
		// A missing player, a target without a Collider or a disabled collider makes the touch do
		// nothing.
		if (player == null || collider == null || !collider.enabled)
			return;
		// The player is placed on the target before the message, so a script that reads the
		// player's position sees the contact point.
		player.transform.position = target.transform.position;
		// A trigger gets OnTriggerEnter with the player's Collider; a solid collider gets
		// OnCollisionEnter with a Collision naming the player and one contact at the target.
		// Either message goes to every MonoBehaviour on the target.
		if (collider.isTrigger)
			target.SendMessage ("OnTriggerEnter", player.GetComponent<Collider> ());
		else
			target.SendMessage ("OnCollisionEnter", new Collision (player, new [] { new ContactPoint (target.transform.position) }));
	}

	/// <summary>
	/// A value that parses as an int is stored as one, anything else as a string: pref
	/// SelectedPlayer 2 stores an int, pref LevelName level1 a string. Reading prints the string if
	/// it is non-empty, else the int, which is 0 for a missing key.
	/// </summary>
	static void Pref (string key, string value)
	{
		int number;
		if (value == null)
			Console.WriteLine (key + " " + (PlayerPrefs.GetString (key) != "" ? PlayerPrefs.GetString (key) : PlayerPrefs.GetInt (key).ToString ()));
		else if (int.TryParse (value, out number))
			PlayerPrefs.SetInt (key, number);
		else
			PlayerPrefs.SetString (key, value);
	}

	/// <summary>
	/// Prints the active tree depth-first. An inactive object hides its whole subtree, and a
	/// position appears only when it is not the origin.
	/// </summary>
	static void Look (Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
			return;
		var text = t.GetComponent<Text> ();
		var button = t.GetComponent<Button> ();
		Console.WriteLine (indent + t.gameObject.name
			+ (t.position.Equals (new Vector3 ()) ? "" : " " + t.position)
			+ (text != null ? " \"" + text.text + "\"" : "")
			+ (button != null && !button.interactable ? " [locked]" : ""));
		for (int i = 0; i < t.childCount; i++)
			Look (t.GetChild (i), indent + "  ");
	}

	/// <summary>
	/// The scene builder: makes the objects of the named scene. MainMenu and PlayerSelection are
	/// screens outside this code, so they are empty.
	/// </summary>
	public static void Build (string scene)
	{
		// The load has just removed the old scene, so destroyed entries are pruned before the new
		// scene adds its own; the keys are copied first because the dictionary changes during the
		// walk.
		roots.RemoveAll (r => !r);
		foreach (var gone in clicks.Keys.Where (b => !b).ToList ())
			clicks.Remove (gone);
		Console.WriteLine ("scene " + scene);
		// Other names, such as MainMenu or PlayerSelection, build nothing beyond the printed line.
		if (scene == "Splash")
			SplashScene ();
		else if (scene == "LevelSelection")
			LevelSelectionScene ();
		else if (scene == "levels")
			LevelsScene ();
	}

	public static void SplashScene ()
	{
		admob = Make ("Admob", tag: "Admob");
		var ads = admob.AddComponent<AdmobAds> ();
		// Non-empty unit ids make the ad stub load; an empty id makes it fail.
		ads.androidBanner = "example-banner";
		ads.androidInterstitial = "example-interstitial";
		Make ("Splash").AddComponent<Splash> ();
	}

	public static void LevelSelectionScene ()
	{
		var screen = Make ("LevelSelection");
		var selection = screen.AddComponent<LevelSelection> ();
		selection.LevelModes = Make ("LevelModes", screen);
		for (int i = 0; i < 4; i++) {
			// A fresh copy on each pass lets every lambda select its own mode rather than the
			// loop's final value of 4.
			int mode = i;
			Clickable (Make ("Mode" + i, selection.LevelModes, active: false), () => selection.modeSelection (mode));
		}
		selection._modeSelectTxt = Label (Make ("ModeSelectText", screen), "Select a mode");
		selection._LevelSelectTxt = Label (Make ("LevelSelectText", screen, active: false), "Select a level");
		selection.nextbtn = Clickable (Make ("Next", screen), selection.next);
		selection.prebtn = Clickable (Make ("Previous", screen), selection.pre);
		Clickable (Make ("Back", screen), selection.backButton);
		selection.levels = Make ("Levels", screen);
		// Twenty level buttons go into four hidden grids of five: i = 7 lands in Levels1 as
		// level8. Every button starts locked.
		selection.selectedLevel = new GameObject [20];
		GameObject grid = null;
		for (int i = 0; i < 20; i++) {
			if (i % 5 == 0)
				grid = Make ("Levels" + i / 5, selection.levels, active: false);
			string level = "level" + (i + 1);
			selection.selectedLevel [i] = Clickable (Make (level, grid), () => selection.SelectedLevel (level));
			selection.selectedLevel [i].GetComponent<Button> ().interactable = false;
		}
		selection.loadingScreen = Make ("Loading", screen, active: false);
	}

	public static void LevelsScene ()
	{
		var manager = Make ("GameManager").AddComponent<GameManager> ();
		manager.levels = Make ("Levels", manager.gameObject);
		manager.Players = Make ("Players");
		foreach (var name in new [] { "Boy", "Girl", "Girl1" }) {
			// All three characters carry the Player tag and start switched off, so
			// FindGameObjectWithTag finds only the one later switched on.
			var player = Make (name, manager.Players, "Player", false);
			player.AddComponent<Rigidbody> ();
			player.AddComponent<Collider> ();
			player.AddComponent<Animator> ();
			player.AddComponent<vThirdPersonInput> ();
			Make ("Player", player);
			Make ("Unity compliant skeleton", player);
		}
		manager.MainCam = Make ("MainCamera");
		manager.MainCam.AddComponent<SmoothFollowCSharp> ();
		var finishCamera = Make ("FinishCamera", active: false);
		manager._GameComplete = Popup ("LevelComplete", manager);
		var cash = Make ("Cash", manager._GameComplete);
		Label (Make ("Amount", cash), "0");
		manager._GameOver = Popup ("GameOver", manager);
		manager._PauseScreen = Popup ("PauseScreen", manager);
		Clickable (Make ("Resume", manager._PauseScreen), manager.resume);
		Clickable (Make ("Pause"), manager.pauseBtn);
		manager._Player_health = Make ("Health");
		for (int i = 0; i < 5; i++)
			Make ("Life" + i, manager._Player_health, active: false).AddComponent<Animator> ().enabled = false;
		manager.popupsSounds = Make ("PopupSound").AddComponent<AudioSource> ();
		Make ("DieSound", tag: "DS").AddComponent<AudioSource> ();
		Make ("WaterSound", tag: "WSS").AddComponent<AudioSource> ();
		var hurdleSprites = Make ("HurdleSprites", tag: "HS");
		for (int i = 0; i < 3; i++)
			Make ("HitSprite" + i, hurdleSprites, active: false).AddComponent<Animator> ().enabled = false;
		Make ("SplashSprite", Make ("WaterSprites", tag: "WS"), active: false).AddComponent<Animator> ().enabled = false;
		manager.StartPosition = Make ("StartPosition").transform;
		Make ("ScoreManager").AddComponent<ScoreManager> ();

		var finishAnimator = new RuntimeAnimatorController { name = "LevelComplete" };
		for (int i = 1; i <= 20; i++) {
			var level = Make ("level" + i, manager.levels, active: false);
			// Each level gets a solid Hurdle at z = 20, Checkpoint at 40 and Water at 60. Only the
			// active level is visible, so touch Hurdle reaches that level's hurdle.
			foreach (var obstacle in new [] { ("Hurdle", "H", 20), ("Checkpoint", "CP", 40), ("Water", "Water", 60) }) {
				var go = Make (obstacle.Item1, level, obstacle.Item2);
				go.transform.position = new Vector3 (0, 0, obstacle.Item3);
				go.AddComponent<BoxCollider> ();
				var collision = go.AddComponent<HurdelsCollision> ();
				collision.Player = manager.Players.transform;
				collision.MainCam = manager.MainCam;
			}
			var finish = Make ("Finish", level);
			finish.transform.position = new Vector3 (0, 0, 100);
			finish.AddComponent<BoxCollider> ().isTrigger = true;
			var complete = finish.AddComponent<LevelComplete> ();
			complete.Player = manager.Players;
			complete.LevelCompCam = finishCamera;
			complete.OldCam = manager.MainCam;
			complete.Cash = cash;
			complete.LevelCompleteAnimator = finishAnimator;
		}
	}

	static GameObject Popup (string name, GameManager manager)
	{
		var popup = Make (name, active: false);
		Clickable (Make ("Restart", popup), manager.restart);
		Clickable (Make ("Home", popup), manager.home);
		return popup;
	}

	/// <summary>
	/// A parentless object becomes a root for look. A null tag keeps Untagged, and the active state
	/// is set last.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, string tag = null, bool active = true)
	{
		var go = new GameObject (name);
		if (parent)
			go.transform.SetParent (parent.transform);
		else
			roots.Add (go);
		go.tag = tag ?? go.tag;
		go.SetActive (active);
		return go;
	}

	static GameObject Clickable (GameObject go, Action onClick)
	{
		clicks [go.AddComponent<Button> ()] = onClick;
		return go;
	}

	static GameObject Label (GameObject go, string text)
	{
		go.AddComponent<Text> ().text = text;
		return go;
	}
}
