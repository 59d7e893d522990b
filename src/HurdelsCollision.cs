/*
 * Attached to hurdle, water and checkpoint objects; the object's own tag ("H", "Water" or "CP")
 * selects the behaviour. Start looks up shared sounds and scene objects by tag, sets the starting
 * lives from the selected character index and draws the life icons. When the player hits a hurdle
 * or water, every hurdle collider and the player's input are switched off, the model is hidden and
 * a ragdoll shows for 3 s, and a splash sprite appears at the contact point. After 3.5 s, GameON
 * spends one life and respawns the player, or ends the game when no lives remain. The instant flag
 * ignores further hits on this instance until GameON runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HurdelsCollision : MonoBehaviour {

	public Transform Player;
	public GameObject MainCam;
	private GameObject CurrentPlayer;
	private GameManager theGameManager;
	private GameObject Ragdoll;
	private GameObject _Water;
	private GameObject hurdleSprites;
	private GameObject waterSprites;
	public bool instant;

	private GameObject[] CurrentHurdles;
	private Collision HurdleCol;
	private int currentImage;
	private Rigidbody PlayerRig;
	void Start () {
		#region SoundsSetup
		DieSound = GameObject.FindGameObjectWithTag ("DS").GetComponent<AudioSource>();

		WaterSound = GameObject.FindGameObjectWithTag ("WSS").GetComponent<AudioSource> ();
		#endregion
		theGameManager= FindObjectOfType<GameManager> ();
		// Character 0 starts with 2 lives, 1 with 3 and 2 with 4. Because lifeLogics shows value +
		// 1 icons, character 1 gets icons 0 to 3. Any other index leaves PlayerLifes unchanged.
		if (theGameManager.PlayerNumber == 0)
		{
			theGameManager.PlayerLifes = 2;
			theGameManager.lifeLogics (2);
		}
		else if (theGameManager.PlayerNumber == 1)
		{
			theGameManager.PlayerLifes = 3;
			theGameManager.lifeLogics (3);
		}
		else if (theGameManager.PlayerNumber == 2)
		{
			theGameManager.PlayerLifes = 4;
			theGameManager.lifeLogics (4);
		}
		// Player is assigned as the parent of all characters and is narrowed here to the selected
		// child. PlayerRig and every later GetComponent call depend on this.
		Player = Player.transform.GetChild (theGameManager.PlayerNumber).gameObject.transform;
		PlayerRig = Player.gameObject.GetComponent<Rigidbody> ();
		_Water = GameObject.FindGameObjectWithTag ("Water");
		// Hurdles are collected once here, so hurdles tagged "H" that are created later are not
		// disabled or restored.
		CurrentHurdles = GameObject.FindGameObjectsWithTag ("H");
		hurdleSprites = GameObject.FindGameObjectWithTag ("HS");
		waterSprites = GameObject.FindGameObjectWithTag ("WS");
	}
	public void StopGame()
	{
		MainCam.GetComponent<SmoothFollowCSharp> ().enabled = false;						
	}
	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Filled in Start from the objects tagged "DS" and "WSS", so Start must run before any
	/// collision.
	/// </summary>
	AudioSource DieSound;
	AudioSource WaterSound;
	void OnCollisionEnter(Collision Col)
	{
		if (Col.gameObject.tag == "Player") {
			// The hurdle branch requires instant to be false, so a second contact while a hit is
			// being handled does nothing.
			if (instant == false && this.gameObject.tag == "H") {
				DieSound.Play ();
				for (int i = 0; i < CurrentHurdles.Length; i++) {
					
					// Turning off every hurdle collider stops another hit from starting during the
					// ragdoll delay. GameON turns them back on.
					CurrentHurdles [i].gameObject.GetComponent<BoxCollider> ().enabled = false;
				}
				// Freezes the body in place while the ragdoll plays. GameON replaces this with the
				// normal constraint set.
				PlayerRig.constraints = RigidbodyConstraints.FreezeAll;
				Player.GetComponent<vThirdPersonInput> ().enabled = false ;
				_Water.gameObject.GetComponent<BoxCollider> ().enabled = false;
				print ("i am in");
				// Kept because hurdlesSprits reads the first contact point of this collision to
				// place the splash.
				HurdleCol = Col;
				CurrentPlayer = Col.gameObject;
				Col.gameObject.transform.FindChild ("Player").gameObject.SetActive (false);
				Col.gameObject.transform.FindChild ("Unity compliant skeleton").gameObject.SetActive (false);
				if (theGameManager.PlayerNumber == 0) {

					// Each character index 0 to 2 has its own ragdoll prefab under
					// Resources/Ragdoll. The ragdoll is spawned at the player's pose and parented
					// to the player.
					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/boy"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				} else if (theGameManager.PlayerNumber == 1) {

					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/girl"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				} else if (theGameManager.PlayerNumber == 2) {

					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/girl1"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				}
			
				// The ragdoll is removed after 3 s, and GameON runs 0.5 s later.
				Destroy (Ragdoll.gameObject,3);
				Invoke ("GameON", 3.5f);
				hurdlesSprits ();
				instant = true;
			} else if (instant == false && this.gameObject.tag == "Water") {
				WaterSound.Play ();
				// Unlike the hurdle branch, the water branch leaves the rigidbody constraints and
				// the water collider as they are.
				Player.GetComponent<vThirdPersonInput> ().enabled = false ;
				for (int i = 0; i < CurrentHurdles.Length; i++) {

					CurrentHurdles [i].gameObject.GetComponent<BoxCollider> ().enabled = false;
				}
				CurrentPlayer = Col.gameObject;
				HurdleCol = Col;
				Col.gameObject.transform.FindChild ("Player").gameObject.SetActive (false);
				Col.gameObject.transform.FindChild ("Unity compliant skeleton").gameObject.SetActive (false);
				if (theGameManager.PlayerNumber == 0) {

					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/boy"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				} else if (theGameManager.PlayerNumber == 1) {

					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/girl"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				} else if (theGameManager.PlayerNumber == 2) {

					Ragdoll = (GameObject)Instantiate (Resources.Load ("Ragdoll/girl1"), Player.transform.position, Player.transform.rotation, Player.gameObject.transform);
				}

				Destroy (Ragdoll.gameObject,3);
				Invoke ("GameON", 3.5f);
				instant = true;
				WaterSprites ();
			} 
			// Checked separately from the branches above. A checkpoint saves the player's position
			// as the respawn point, then disables its own collider so it fires only once.
			if (this.gameObject.tag == "CP") {
				theGameManager.StartPosition.position = Col.gameObject.transform.position;
				this.gameObject.GetComponent<BoxCollider> ().enabled = false;
				print ("PositionStore");
			}
		} 
	}
	public void hurdlesSpritsRemove()
	{
		// currentImage is the index that hurdlesSprits chose.
		hurdleSprites.transform.GetChild (currentImage).gameObject.SetActive (false);
	}
	public void WaterSpritsRemove()
	{
		waterSprites.transform.GetChild (0).gameObject.SetActive (false);
	}
	public void WaterSprites()
	{
		// Making this collider a trigger lets the respawned player pass through. GameON sets
		// isTrigger back to false on every hurdle and on the water.
		this.gameObject.GetComponent<BoxCollider> ().isTrigger = true;
		ContactPoint contact = HurdleCol.contacts [0];
		Vector3 pos = contact.point;
		// Integer Random.Range excludes its upper bound, so this yields 0, the child that
		// WaterSpritsRemove hides.
		currentImage = Random.Range (0, 1);
		print (currentImage);
		waterSprites.transform.GetChild (currentImage).gameObject.SetActive (true);
		waterSprites.transform.GetChild (currentImage).gameObject.transform.position = pos;
		// After being placed at the contact point, the sprite is moved 2 units along z.
		waterSprites.transform.GetChild (currentImage).gameObject.transform.position = new Vector3 (waterSprites.transform.GetChild (currentImage).gameObject.transform.position.x, waterSprites.transform.GetChild (currentImage).gameObject.transform.position.y, waterSprites.transform.GetChild (currentImage).gameObject.transform.position.z+2);
		waterSprites.transform.GetChild (currentImage).gameObject.GetComponent<Animator> ().enabled = true;
		Invoke ("WaterSpritsRemove", 2f);
	}

	public void hurdlesSprits()
	{
		this.gameObject.GetComponent<BoxCollider> ().isTrigger = true;
		ContactPoint contact = HurdleCol.contacts [0];
		Vector3 pos = contact.point;
		// Returns 0 to 2, so hurdleSprites needs at least three children; the one shown is hidden
		// again after 2 s.
		currentImage = Random.Range (0, 3);
		print (currentImage);
		hurdleSprites.transform.GetChild (currentImage).gameObject.SetActive (true);
		hurdleSprites.transform.GetChild (currentImage).gameObject.transform.position = pos;
		hurdleSprites.transform.GetChild (currentImage).gameObject.transform.position = new Vector3 (hurdleSprites.transform.GetChild (currentImage).gameObject.transform.position.x, hurdleSprites.transform.GetChild (currentImage).gameObject.transform.position.y, hurdleSprites.transform.GetChild (currentImage).gameObject.transform.position.z+2);
		hurdleSprites.transform.GetChild (currentImage).gameObject.GetComponent<Animator> ().enabled = true;
		Invoke ("hurdlesSpritsRemove", 2f);
	}

	public void GameON()
	{
		// lifelogic runs first. If lives remain, it respawns the player through lifeCheaker before
		// the colliders and input below are restored.
		lifelogic ();

		for (int i = 0; i < CurrentHurdles.Length; i++) {

			CurrentHurdles [i].gameObject.GetComponent<BoxCollider> ().enabled = true;
			CurrentHurdles [i].gameObject.GetComponent<BoxCollider> ().isTrigger = false;
		}	
		_Water.gameObject.GetComponent<BoxCollider> ().enabled = true;
		_Water.gameObject.GetComponent<BoxCollider> ().isTrigger = false;

		Player.GetComponent<vThirdPersonInput> ().enabled = true ;
		// The constraints are cleared, then set to freeze z position and all rotation, so the body
		// moves only in the x-y plane.
		PlayerRig.constraints = RigidbodyConstraints.None;
		PlayerRig.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}
	public void GameOver()
	{
		// Shows the game-over popup and deactivates the selected character.
		theGameManager._ShowLevelOver ();
		Player.gameObject.SetActive (false);
	}

	/// <summary>
	/// Example: with PlayerLifes 2, lifelogic sets it to 1, then lifeCheaker(1) shows icons 0 and
	/// 1, animates icon 1 and respawns the player. At 0, hurdle and water colliders are disabled
	/// and GameOver runs. Clearing instant first lets this instance register hits again.
	/// </summary>
	void lifelogic()
	{
		instant = false;
		print (theGameManager.PlayerLifes);
		if (theGameManager.PlayerLifes>0) 
		{
			theGameManager.PlayerLifes = (theGameManager.PlayerLifes-1);
			theGameManager.lifeCheaker (theGameManager.PlayerLifes);
			print (theGameManager.PlayerLifes);
		} else if (theGameManager.PlayerLifes==0)
		{
			

			for (int i = 0; i < CurrentHurdles.Length; i++) {

				CurrentHurdles [i].gameObject.GetComponent<BoxCollider> ().enabled = false;
			}	
			_Water.gameObject.GetComponent<BoxCollider> ().enabled = false;
			GameOver ();

		}
	}
	void GiveLifeToPlayer()
	{

	}
}
