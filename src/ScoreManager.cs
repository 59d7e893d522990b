using UnityEngine;

/// <summary>
/// Keeps the player's coin total, saved in PlayerPrefs under "Score".
/// </summary>
public class ScoreManager : MonoBehaviour {

	public void AddScore (int coins)
	{
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + coins);
	}
}
