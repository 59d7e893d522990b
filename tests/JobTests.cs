using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, driven as a player would through the example's scenes and commands.
/// </summary>
public class JobTests
{
	static string Capture (Action action)
	{
		// Console.Out is put back in finally, so a failing action does not leave later output
		// going to the buffer.
		var console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	static string Play (params string[] lines)
	{
		return Capture (() => Array.ForEach (lines, Program.Command));
	}

	/// <summary>
	/// A new start with no saved settings, then the commands.
	/// </summary>
	static string Begin (params string[] lines)
	{
		// Prefs are cleared first because Boot only replaces scene objects, so stored settings
		// would otherwise carry over from the previous test.
		PlayerPrefs.DeleteAll ();
		Program.Boot ();
		return Play (lines);
	}

	static string InLevel (int player, params string[] lines)
	{
		// wait 0.1 gives the level's objects their Awake and Start before the test's own lines
		// run.
		return Begin (new [] { "pref SelectedPlayer " + player, "pref LevelName level1", "load levels", "wait 0.1" }.Concat (lines).ToArray ());
	}

	/// <summary>
	/// Counts active objects named prefix0 up to prefix(count-1); Shown("Life", 5) checks Life0 to
	/// Life4.
	/// </summary>
	static int Shown (string prefix, int count)
	{
		return Enumerable.Range (0, count).Count (i => GameObject.Find (prefix + i) != null);
	}

	static string ModeShown ()
	{
		return string.Join (",", Enumerable.Range (0, 4).Select (i => "Mode" + i).Where (n => GameObject.Find (n) != null));
	}

	static BoxCollider ColliderOf (string name)
	{
		return GameObject.Find (name).GetComponent<BoxCollider> ();
	}

	/// <summary>
	/// Sums the absolute axis differences, which leaves room for float rounding.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Math.Abs (expected.x - actual.x) + Math.Abs (expected.y - actual.y) + Math.Abs (expected.z - actual.z) < 0.01, expected + " != " + actual);
	}

	[Fact]
	public void SplashLoadsMainMenuAfterThreeSeconds ()
	{
		// Boot runs one frame, then 145 + 1 frames run here: 147 frames, or 2.94 s. The next line
		// adds 10 + 1 frames, reaching 3.16 s.
		Assert.DoesNotContain ("scene MainMenu", Begin ("wait 2.9"));
		Assert.Contains ("scene MainMenu", Play ("wait 0.2"));
	}

	[Fact]
	public void AdMobRequestsAtStartSurvivesLoadsAndShows ()
	{
		var log = Begin ("wait 3.5");
		Assert.Contains ("HandleAdLoaded event received.", log);
		Assert.Contains ("scene MainMenu", log);
		var ads = GameObject.FindGameObjectWithTag ("Admob").GetComponent<AdmobAds> ();
		Assert.True (ads.IsInterstitialAvailable ());
		// The stub marks a shown interstitial as not loaded. If it is available again and the
		// loaded message is the last line, a new load followed the show.
		log = Capture (() => { ads.ShowBanner (); ads.ShowInterstitial (); });
		Assert.Contains ("AdMob banner example-banner", log);
		Assert.Contains ("AdMob interstitial example-interstitial", log);
		Assert.EndsWith ("HandleInterstitialLoaded event received." + Environment.NewLine, log);
		Assert.True (ads.IsInterstitialAvailable ());
	}

	[Fact]
	public void AdMobWithNoAdIdFailsToLoad ()
	{
		PlayerPrefs.DeleteAll ();
		Program.Boot ();
		var ads = GameObject.FindGameObjectWithTag ("Admob").GetComponent<AdmobAds> ();
		// Boot has only built Splash, and its scripts first run in the next frame, so the emptied
		// id is in place before the ad is requested.
		ads.androidInterstitial = "";
		Assert.Contains ("HandleInterstitialFailedToLoad event received with message", Play ("wait 0.1"));
		Assert.False (ads.IsInterstitialAvailable ());
		Assert.Equal ("Interstitial is not ready yet.", Capture (ads.ShowInterstitial).Split (Environment.NewLine) [0]);
	}

	[Fact]
	public void LevelGridUnlocksUpToUnlockLevels ()
	{
		// With UnlockLevels 2, level3 is open and level4 is locked; clicking the locked one does
		// nothing, so Loading stays hidden.
		Begin ("pref UnlockLevels 2", "load LevelSelection", "wait 0.1", "click Mode0");
		Assert.True (GameObject.Find ("level3").GetComponent<Button> ().interactable);
		Assert.False (GameObject.Find ("level4").GetComponent<Button> ().interactable);
		Play ("click level4");
		Assert.Null (GameObject.Find ("Loading"));
	}

	[Fact]
	public void CarouselStepsThroughFourModesAndWraps ()
	{
		Begin ("load LevelSelection", "wait 0.1", "click Next", "click Next", "click Next");
		Assert.Equal ("Mode3", ModeShown ());
		Play ("click Next");
		Assert.Equal ("Mode0", ModeShown ());
		Play ("click Previous");
		Assert.Equal ("Mode3", ModeShown ());
		Play ("click Previous");
		Assert.Equal ("Mode2", ModeShown ());
	}

	/// <summary>
	/// A saved mode of 7 lies outside the four modes, so the carousel opens on Mode0.
	/// </summary>
	[Theory]
	[InlineData (1, "Mode1", "Mode2")]
	[InlineData (3, "Mode3", "Mode0")]
	[InlineData (7, "Mode0", "Mode1")]
	public void CarouselReopensOnSavedMode (int saved, string shown, string next)
	{
		Begin ("pref levelMode " + saved, "load LevelSelection", "wait 0.1");
		Assert.Equal (shown, ModeShown ());
		Play ("click Next");
		Assert.Equal (next, ModeShown ());
	}

	[Fact]
	public void ModeShowsItsGridAndBackReturns ()
	{
		Begin ("load LevelSelection", "wait 0.1");
		// 4 is not a mode index, so the call leaves Mode0 showing and no grid open.
		GameObject.Find ("LevelSelection").GetComponent<LevelSelection> ().modeSelection (4);
		Assert.Equal ("Mode0", ModeShown ());
		Assert.Equal (0, Shown ("Levels", 4));
		Play ("click Next", "click Mode1");
		Assert.Equal (1, PlayerPrefs.GetInt ("levelMode"));
		Assert.NotNull (GameObject.Find ("Levels1"));
		Assert.NotNull (GameObject.Find ("LevelSelectText"));
		Assert.Null (GameObject.Find ("Next"));
		Assert.Equal ("", ModeShown ());
		Play ("click Back");
		Assert.Equal (0, Shown ("Levels", 4));
		Assert.Equal ("Mode0", ModeShown ());
		Assert.NotNull (GameObject.Find ("Next"));
		Assert.Contains ("scene PlayerSelection", Play ("click Back"));
	}

	[Fact]
	public void LevelButtonLoadsLevelsThreeSecondsLater ()
	{
		Begin ("load LevelSelection", "wait 0.1", "click Mode0");
		// Time.timeScale is static; the click is expected to put it back to 1, which also keeps it
		// from carrying into later tests.
		Time.timeScale = 0.5f;
		// After the click, 1 + 146 frames come to 2.94 s, short of three seconds; the next 5 + 1
		// frames pass it.
		var log = Play ("click level1", "wait 2.9");
		Assert.NotNull (GameObject.Find ("Loading"));
		Assert.Equal ("level1", PlayerPrefs.GetString ("LevelName"));
		Assert.Equal (1, Time.timeScale);
		Assert.DoesNotContain ("scene levels", log);
		Assert.Contains ("scene levels", Play ("wait 0.1"));
	}

	[Fact]
	public void EachVisitShowsTheBannerAndTheNextNetwork ()
	{
		Begin ();
		// adsCounter is static and outlives the reboot, so it is reset here to make the rotation
		// start with AdMob.
		LevelSelection.adsCounter = 0;
		foreach (var ad in new [] { "AdMob interstitial", "Unity Ads video", "Chartboost interstitial", "AdMob interstitial" }) {
			var log = Play ("load LevelSelection", "wait 0.1").Split (Environment.NewLine);
			Assert.Contains ("AdMob banner example-banner", log);
			// Each visit must print exactly one interstitial or video line, and it must be the
			// next network in turn.
			Assert.StartsWith (ad, Assert.Single (log, l => l.Contains (" interstitial ") || l == "Unity Ads video"));
		}
	}

	[Theory]
	[InlineData (0, "Boy", 2)]
	[InlineData (1, "Girl", 3)]
	[InlineData (2, "Girl1", 4)]
	public void LevelTurnsOnSavedCharacterAndLevelWithItsLives (int player, string name, int lives)
	{
		Begin ("pref SelectedPlayer " + player, "pref LevelName level7", "load levels", "wait 0.1");
		var character = GameObject.FindGameObjectWithTag ("Player");
		Assert.Equal (name, character.name);
		Assert.NotNull (GameObject.Find ("level7"));
		// No level0 exists, so this counts level1 to level20 and expects only the saved level to
		// be switched on.
		Assert.Equal (1, Shown ("level", 21));
		Assert.Same (character.transform, GameObject.Find ("MainCamera").GetComponent<SmoothFollowCSharp> ().target);
		// Lives are 2, 3 and 4 by character, and icons Life0 to Life(lives) are shown, so Boy's 2
		// lives show three icons.
		Assert.Equal (lives + 1, Shown ("Life", 5));
		Assert.True (GameObject.Find ("Life" + lives).GetComponent<Animator> ().enabled);
	}

	[Fact]
	public void HurdleCostsALifeAndRespawns ()
	{
		InLevel (2);
		// Girl1 starts with 4 lives, and each pass loses one, down to 2.
		for (int lives = 4; lives > 1; lives--) {
			Assert.Contains ("sound DieSound", Play ("touch Hurdle"));
			Assert.NotNull (GameObject.Find ("girl1(Clone)"));
			Assert.Equal (1, Shown ("HitSprite", 3));
			Assert.False (ColliderOf ("Hurdle").enabled);
			Assert.False (ColliderOf ("Water").enabled);
			// The hit has also switched off the Water collider, so touching it prints nothing.
			Assert.Empty (Play ("touch Water"));
			// After 2 s the hit sprite is gone but the life icon stays; 1.5 s later the icon goes
			// and the character is back at the origin start.
			Play ("wait 2");
			Assert.Equal (0, Shown ("HitSprite", 3));
			Assert.Equal (lives + 1, Shown ("Life", 5));
			Play ("wait 1.5");
			Assert.Equal (lives, Shown ("Life", 5));
			Assert.Null (GameObject.Find ("girl1(Clone)"));
			Assert.Equal (new Vector3 (), GameObject.Find ("Girl1").transform.position);
			Assert.True (ColliderOf ("Hurdle").enabled && !ColliderOf ("Hurdle").isTrigger);
		}
	}

	[Fact]
	public void WaterCostsALifeWithTheSplash ()
	{
		InLevel (1);
		Assert.Contains ("sound WaterSound", Play ("touch Water"));
		Assert.NotNull (GameObject.Find ("girl(Clone)"));
		Assert.NotNull (GameObject.Find ("SplashSprite"));
		Assert.False (ColliderOf ("Hurdle").enabled);
		Play ("wait 2");
		Assert.Null (GameObject.Find ("SplashSprite"));
		Play ("wait 1.5");
		Assert.Equal (3, Shown ("Life", 5));
		Assert.Equal (new Vector3 (), GameObject.Find ("Girl").transform.position);
		Assert.True (ColliderOf ("Water").enabled && !ColliderOf ("Water").isTrigger);
	}

	[Fact]
	public void CheckpointStoresTheRespawnPointOnce ()
	{
		var log = InLevel (1, "touch Checkpoint", "touch Checkpoint", "touch Hurdle", "wait 3.5");
		// Assert.Single with a string counts the lines equal to PositionStore, so the second touch
		// must store nothing.
		Assert.Single (log.Split (Environment.NewLine), "PositionStore");
		// The death after the checkpoint respawns the girl at the checkpoint's z = 40 instead of
		// the origin.
		Assert.Equal (new Vector3 (0, 0, 40), GameObject.Find ("Girl").transform.position);
	}

	[Fact]
	public void DeathWithNoLifeLeftIsGameOver ()
	{
		// Boy has 2 lives: two deaths, each with 4 s to recover, then the third ends the game.
		InLevel (0, "touch Hurdle", "wait 4", "touch Hurdle", "wait 4");
		Assert.Null (GameObject.Find ("GameOver"));
		var log = Play ("touch Hurdle", "wait 3.5");
		Assert.NotNull (GameObject.Find ("GameOver"));
		Assert.Null (GameObject.FindGameObjectWithTag ("Player"));
		Assert.DoesNotContain ("sound PopupSound", log);
		Assert.Contains ("sound PopupSound", Play ("wait 1.5"));
	}

	[Fact]
	public void FinishCompletesTheLevel ()
	{
		// A level1 finish pays 100 coins on top of the saved 50 and raises UnlockLevels from 0 to
		// 1.
		InLevel (1, "pref Score 50", "touch Finish");
		var girl = GameObject.Find ("Girl");
		Assert.False (girl.GetComponent<vThirdPersonInput> ().enabled);
		Assert.Equal ("LevelComplete", girl.GetComponent<Animator> ().runtimeAnimatorController.name);
		Assert.NotNull (GameObject.Find ("FinishCamera"));
		Assert.Null (GameObject.Find ("MainCamera"));
		// 6.9 s after the finish the pop-up is not up yet; it shows within the next steps, and its
		// sound plays there.
		Play ("wait 6.9");
		Assert.Null (GameObject.Find ("LevelComplete"));
		Assert.Contains ("sound PopupSound", Play ("wait 0.1", "wait 1.5"));
		Assert.NotNull (GameObject.Find ("LevelComplete"));
		Assert.Equal ("100", GameObject.Find ("Amount").GetComponent<Text> ().text);
		Assert.Equal (150, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockLevels"));
	}

	/// <summary>
	/// Each row gives the finished level, the unlock count before, the count expected after and the
	/// coins paid, starting from a score of 0.
	/// </summary>
	[Theory]
	[InlineData ("level6", 5, 6, 200)]
	[InlineData ("level15", 14, 15, 200)]
	[InlineData ("level20", 19, 19, 0)]
	[InlineData ("level2", 5, 5, 100)]
	public void FinishRewardsByLevel (string level, int unlocked, int unlocks, int coins)
	{
		Begin ("pref UnlockLevels " + unlocked, "pref LevelName " + level, "load levels", "wait 0.1", "touch Finish", "wait 7");
		Assert.NotNull (GameObject.Find ("LevelComplete"));
		Assert.Equal (unlocks, PlayerPrefs.GetInt ("UnlockLevels"));
		Assert.Equal (coins, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (coins.ToString (), GameObject.Find ("Amount").GetComponent<Text> ().text);
	}

	[Fact]
	public void InGameButtons ()
	{
		var log = InLevel (0, "click Pause", "wait 1.5");
		Assert.NotNull (GameObject.Find ("PauseScreen"));
		Assert.Contains ("sound PopupSound", log);
		Play ("click Resume");
		Assert.Null (GameObject.Find ("PauseScreen"));
		Assert.Contains ("scene LevelSelection", Play ("click Pause", "click Restart"));
		Assert.Contains ("scene MainMenu", Play ("load levels", "wait 0.1", "click Pause", "click Home"));
	}

	[Fact]
	public void CameraFollowsItsTargetUntilStopped ()
	{
		InLevel (0);
		var boy = GameObject.Find ("Boy").transform;
		var camera = GameObject.Find ("MainCamera").transform;
		boy.position = new Vector3 (5, 1, 20);
		boy.rotation = Quaternion.Euler (0, 90, 0);
		Play ("wait 5");
		// distance 10 behind along the heading, height 5 above, looking down at it
		Near (new Vector3 (-5, 6, 20), camera.position);
		// From (-5, 6, 20) the boy lies along (10, -5, 0), whose length is √125.
		Near (new Vector3 (10, -5, 0) * (1 / (float)Math.Sqrt (125)), camera.rotation * Vector3.forward);
		// Once the game is stopped, moving the boy leaves the camera where it was.
		GameObject.Find ("Hurdle").GetComponent<HurdelsCollision> ().StopGame ();
		boy.position = new Vector3 (0, 0, 50);
		Play ("wait 1");
		Near (new Vector3 (-5, 6, 20), camera.position);
	}
}
