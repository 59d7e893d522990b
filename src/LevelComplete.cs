/*
 * Marks the end of a level. When the player enters this trigger, the collider disables itself so
 * it fires once. Player input stops, the character switches to the level-complete animator
 * controller, and the view moves from OldCam to LevelCompCam. After 7 s, levelDone saves progress
 * under the "UnlockLevels" PlayerPrefs key, adds cash through ScoreManager, shows the amount in
 * the first child of Cash, and opens the complete popup through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour {

	public GameObject Player;
	public GameObject LevelCompCam;
	public GameObject OldCam;
	public GameObject Cash;
	public RuntimeAnimatorController LevelCompleteAnimator;
	private GameManager theGameManager;
	private ScoreManager theScoreManager;
	// Use this for initialization
	void Start () {
		theScoreManager	= FindObjectOfType<ScoreManager> ();
		theGameManager = FindObjectOfType<GameManager> ();
		// Player is assigned as the parent of all characters and is narrowed here to the child
		// matching GameManager's selected index, which Awake set from PlayerPrefs.
		Player = Player.transform.GetChild (theGameManager.PlayerNumber).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			this.gameObject.GetComponent<BoxCollider> ().enabled = false;

			// Invoke delays run on scaled time, so resetting the time scale to 1 makes levelDone
			// fire after a real 7 s.
			Time.timeScale = 1;
			Player.GetComponent<vThirdPersonInput> ().enabled = false;
			// Swapping the controller replaces the character's running animations with the
			// level-complete ones while input is off.
			Player.GetComponent<Animator>().runtimeAnimatorController = LevelCompleteAnimator;
			LevelCompCam.SetActive (true);
			OldCam.SetActive (false);

			Invoke ("levelDone", 7f);
		}
	}
	void levelDone()
	{
		// Below 19, the saved level name sets "UnlockLevels" to its level number and awards cash.
		// For example, "level6" stores 6 and adds 200. Levels 1 to 5 pay 100 and levels 6 to 19
		// pay 200. A name outside level1 to level19 changes nothing and awards nothing.
		if (PlayerPrefs.GetInt ("UnlockLevels") < 19) {
			// The earlier value is read before any branch writes, so the check after the branches
			// can restore it.
			int unlocked = PlayerPrefs.GetInt ("UnlockLevels");

			if (PlayerPrefs.GetString ("LevelName") == "level1") {
				PlayerPrefs.SetInt ("UnlockLevels", 1);
				theScoreManager.AddScore (100);
				// The displayed amount is set separately from AddScore and must match it.
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "100";
			} else if (PlayerPrefs.GetString ("LevelName") == "level2") {
				PlayerPrefs.SetInt ("UnlockLevels", 2);
				theScoreManager.AddScore (100);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "100";
			} else if (PlayerPrefs.GetString ("LevelName") == "level3") {
				PlayerPrefs.SetInt ("UnlockLevels", 3);
				theScoreManager.AddScore (100);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "100";
			} else if (PlayerPrefs.GetString ("LevelName") == "level4") {
				PlayerPrefs.SetInt ("UnlockLevels", 4);
				theScoreManager.AddScore (100);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "100";
			} else if (PlayerPrefs.GetString ("LevelName") == "level5") {
				PlayerPrefs.SetInt ("UnlockLevels", 5);
				theScoreManager.AddScore (100);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "100";
			} else if (PlayerPrefs.GetString ("LevelName") == "level6") {
				PlayerPrefs.SetInt ("UnlockLevels", 6);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level7") {
				PlayerPrefs.SetInt ("UnlockLevels", 7);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level8") {
				PlayerPrefs.SetInt ("UnlockLevels", 8);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level9") {
				PlayerPrefs.SetInt ("UnlockLevels", 9);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level10") {
				PlayerPrefs.SetInt ("UnlockLevels", 10);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level11") {
				PlayerPrefs.SetInt ("UnlockLevels", 11);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level12") {
				PlayerPrefs.SetInt ("UnlockLevels", 12);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level13") {
				PlayerPrefs.SetInt ("UnlockLevels", 13);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level14") {
				PlayerPrefs.SetInt ("UnlockLevels", 14);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level15") {
				PlayerPrefs.SetInt ("UnlockLevels", 15);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level16") {
				PlayerPrefs.SetInt ("UnlockLevels", 16);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level17") {
				PlayerPrefs.SetInt ("UnlockLevels", 17);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level18") {
				PlayerPrefs.SetInt ("UnlockLevels", 18);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} else if (PlayerPrefs.GetString ("LevelName") == "level19") {
				PlayerPrefs.SetInt ("UnlockLevels", 19);
				theScoreManager.AddScore (200);
				Cash.gameObject.transform.GetChild (0).GetComponent<Text> ().text = "200";
			} 
			// Replaying an earlier level keeps the levels already unlocked.
			if (PlayerPrefs.GetInt ("UnlockLevels") < unlocked)
				PlayerPrefs.SetInt ("UnlockLevels", unlocked);
		} else {
			// At 19 or above, the value is held at 19 and no cash is awarded.
			PlayerPrefs.SetInt ("UnlockLevels", 19);
		}
			// The popup opens whether or not cash was awarded.
			theGameManager._ShowLevelComplete ();
	}
}
