/*
 * Shows the splash for three seconds of scaled time, then loads the MainMenu scene.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(Goto_Main_Menu());
    }

    IEnumerator Goto_Main_Menu()
    {
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("MainMenu");
    }
  
}
