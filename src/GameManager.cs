/*
 * Sets up the level scene from saved PlayerPrefs and runs the in-level UI. Awake activates the
 * chosen character under Players and the saved level under levels, and points the follow camera at
 * that character. HurdelsCollision sets PlayerLifes and calls lifeLogics and lifeCheaker to redraw
 * the life icons under _Player_health and respawn the character at StartPosition. The complete,
 * game-over and pause popups each play popupsSounds after a delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public GameObject levels;

	public int PlayerNumber;

	public GameObject Players;
	public GameObject LevelStarPostions;
	public GameObject MainCam;

	public int PlayerLifes;
	public GameObject _GameComplete;
	public GameObject _GameOver;
	public GameObject _PauseScreen;
	public GameObject _MobileControls;
	public GameObject _Player_health;

	public AudioSource popupsSounds;
	public bool RagdolInstant;

	private GameObject CurrentPlayer;
	public bool lifelogicx;
	public Transform StartPosition;

	public GameObject[] SkyBoxes;
	void Awake()
	{
		// GetInt returns 0 for a missing key, so the first child of Players is the default. The
		// stored index must be a valid child index.
		PlayerNumber = PlayerPrefs.GetInt ("SelectedPlayer");
		CurrentPlayer = Players.transform.GetChild (PlayerNumber).gameObject;
		CurrentPlayer.SetActive (true);
		MainCam.GetComponent<SmoothFollowCSharp> ().target = CurrentPlayer.transform;


		// The saved level name must exactly match the name of a direct child of levels, or the
		// lookup finds nothing and the call fails.
		levels.transform.FindChild (PlayerPrefs.GetString ("LevelName")).gameObject.SetActive (true);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void _ShowLevelComplete()
	{
		_GameComplete.SetActive (true);
		StartCoroutine (playsound());
	}
	public void _ShowLevelOver()
	{
		_GameOver.SetActive (true);
		StartCoroutine (playsound ());
	}
	IEnumerator playsound()
	{
		// WaitForSeconds counts scaled time, so the popup sound follows the popup by 1.5 s at a
		// time scale of 1.
		yield return new WaitForSeconds (1.5f);
		popupsSounds.Play ();

	}


	public void lifeLogics(int value)
	{
		
		// The bound is inclusive, so value + 1 icons are shown. For example, value 2 shows
		// children 0, 1 and 2, so _Player_health needs at least value + 1 children.
		for (int i = 0; i <= value; i++) 
		{
			_Player_health.transform.GetChild (i).gameObject.SetActive (true);
		}
		// Animates the icon at index PlayerLifes. When value equals PlayerLifes, this is the last
		// icon the loop just showed.
		_Player_health.transform.GetChild (PlayerLifes).gameObject.GetComponent<Animator> ().enabled = true;
	}
	public void lifeCheaker(int value)
	{
		// Hides every icon first, because lifeLogics only switches icons on.
		hidealllifes();
		lifeLogics (value);
		InitiatePlayer ();
	}
	public void InstantiationOFPlayer()
	{
			InitiatePlayer ();
	}
	public void hidealllifes()
	{
		for (int i = 0; i < _Player_health.transform.childCount; i++)
		{
			_Player_health.transform.GetChild (i).gameObject.SetActive (false);
		}
	}
	public void InitiatePlayer()
	{
		// StartPosition is moved to each checkpoint the player touches, so respawns happen at the
		// last checkpoint reached. Children 0 and 1 are switched back on because a hit deactivates
		// parts of the character.
		CurrentPlayer.gameObject.transform.position = StartPosition.position;
		CurrentPlayer.gameObject.transform.GetChild (0).gameObject.SetActive (true);
		CurrentPlayer.gameObject.transform.GetChild (1).gameObject.SetActive (true);
	

	}
	public void restart()
	{
		SceneManager.LoadScene ("LevelSelection"); 
	}
	public void home()
	{
		SceneManager.LoadScene ("MainMenu"); 
	}
	public void resume()
	{
		_PauseScreen.SetActive (false);
	}
	public void pauseBtn()
	{
		_PauseScreen.SetActive (true);
		StartCoroutine (playsound ());
	}




}
