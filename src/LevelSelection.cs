/*
 * Runs a menu where the player steps through four game modes, picks one, and then picks a level,
 * and it shows one advertisement each time the menu opens. The int field index records which child
 * of LevelModes is visible. next and pre move it around a loop, and Start restores it from the
 * saved levelMode. backbtn tells backButton whether the mode list or the level list is showing.
 * SelectedLevel saves the chosen level name and opens the levels scene after a three-second
 * loading screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using ChartboostSDK;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
    public GameObject LevelModes;
    public GameObject _modeSelectTxt, _LevelSelectTxt;
    public GameObject nextbtn, prebtn;
    public GameObject levels;
    /// <summary>
    /// Level buttons, one per level. Start enables entries 0 through UnlockLevels inclusive, so the
    /// array needs more entries than that saved value.
    /// </summary>
    public GameObject[] selectedLevel;
    public GameObject loadingScreen;
    /// <summary>
    /// adsCounter is static, so it keeps its value between loads of this scene. It rotates one step
    /// per Start: 0 shows an AdMob interstitial, 1 shows Unity Ads and 2 shows Chartboost.
    /// </summary>
    int index, backbtn; public static int adsCounter;

     
    void Start()
    {
        // Turning on child 0 first means that a saved levelMode outside 0–3 matches no branch
        // below and still leaves mode 0 visible, with index left at 0.
        LevelModes.transform.GetChild(0).gameObject.SetActive(true);

        // The bound is inclusive. An absent key reads as 0, which unlocks only the first level,
        // and a saved 2 unlocks buttons 0, 1 and 2.
        for (int i = 0; i <= PlayerPrefs.GetInt("UnlockLevels"); i++)
        {
            selectedLevel[i].GetComponent<Button>().interactable = true;
        }
        print(PlayerPrefs.GetInt("UnlockLevels"));


        if (PlayerPrefs.GetInt("levelMode") == 0)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(true);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 0;
        }
        else if (PlayerPrefs.GetInt("levelMode") == 1)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(true);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 1;
        }
        else if (PlayerPrefs.GetInt("levelMode") == 2)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(true);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 2;
        }
        else if (PlayerPrefs.GetInt("levelMode") == 3)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(true);
            index = 3;

        }
        // This needs an object tagged Admob that carries an AdmobAds component. Without one the
        // lookup returns null and Start stops at this line.
        GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowBanner();

        if (adsCounter == 0)
        {
            adsCounter = 1; GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
        }
        else if (adsCounter == 1)
        {
            // The counter moves on even when no ad is ready, so the rotation goes ahead without
            // showing anything.
            adsCounter = 2; if (Advertisement.IsReady()) { Advertisement.Show(); }
        }
        else if (adsCounter == 2)
        {
            adsCounter = 0;
            
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
            } 
           

        }
    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Moves forward one mode and wraps from 3 back to 0, so 2 → 3 → 0. Only the new child stays
    /// visible.
    /// </summary>
    public void next()
    {
        
        print(index);

        if (index == 0)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(true);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 1;
        }
        else if (index == 1)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(true);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 2;
        }
        else if (index == 2)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(true);
            index = 3;
        }
        else if (index == 3)
        {  
            LevelModes.transform.GetChild(0).gameObject.SetActive(true);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 0;
        }  
    }

    /// <summary>
    /// Mirror of next: moves back one mode and wraps from 0 to 3, so 1 → 0 → 3.
    /// </summary>
    public void pre()
    {
        if (index == 0)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(true);
            index = 3;
        }
        else if (index == 3)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(true);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 2;
        }
        else if (index == 2)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(false);
            LevelModes.transform.GetChild(1).gameObject.SetActive(true);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 1;
        }
        else if (index == 1)
        {
            LevelModes.transform.GetChild(0).gameObject.SetActive(true);
            LevelModes.transform.GetChild(1).gameObject.SetActive(false);
            LevelModes.transform.GetChild(2).gameObject.SetActive(false);
            LevelModes.transform.GetChild(3).gameObject.SetActive(false);
            index = 0;
        }

    }

      /// <summary>
      /// Saves the mode so the next Start reopens on it, swaps the mode list for the level group
      /// under levels with the same child index, and makes back return to the mode list. Any number
      /// other than 0–3 does nothing.
      /// </summary>
      public void modeSelection(int modeNumber)
    {
        if (modeNumber == 0)
        {
            PlayerPrefs.SetInt("levelMode", 0);
            hideModeSelectionItems();
            levels.transform.GetChild(0).gameObject.SetActive(true);
            backbtn = 1;
        }

        else if (modeNumber == 1)
        {
            PlayerPrefs.SetInt("levelMode", 1); hideModeSelectionItems();
            levels.transform.GetChild(1).gameObject.SetActive(true);
            backbtn = 1;
        }

        else if (modeNumber == 2)
        {
            PlayerPrefs.SetInt("levelMode", 2); hideModeSelectionItems();
            levels.transform.GetChild(2).gameObject.SetActive(true);
            backbtn = 1;
        }

        else if (modeNumber == 3)
        {
            PlayerPrefs.SetInt("levelMode", 3); hideModeSelectionItems();
            levels.transform.GetChild(3).gameObject.SetActive(true);
            backbtn = 1;
        }

    }
    /// <summary>
    /// With backbtn at 0 the scene changes to PlayerSelection. With 1 it returns from the level
    /// list to the mode list.
    /// </summary>
    public void backButton()
    {
        if (backbtn == 0)
        {
            print("Mainmenu");
            Application.LoadLevel("PlayerSelection");
        }
        else if (backbtn == 1)
        {
            levelSelectionBack();
        }

    }

    public void hideModeSelectionItems()
    {

        _LevelSelectTxt.SetActive(true);
        _modeSelectTxt.SetActive(false);
        prebtn.SetActive(false);
        nextbtn.SetActive(false);
        // Only the children are hidden. LevelModes itself stays active.
        for (int i = 0; i < LevelModes.transform.childCount; i++)
        {
            LevelModes.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

   /// <summary>
   /// Always reopens the mode list at mode 0, whatever mode was picked. The saved levelMode is left
   /// unchanged, so it only takes effect on the next Start.
   /// </summary>
   void levelSelectionBack()
    {
        for (int i = 0; i < levels.transform.childCount; i++)
        {
            levels.transform.GetChild(i).gameObject.SetActive(false);
        }
        _LevelSelectTxt.SetActive(false);
        _modeSelectTxt.SetActive(true);
        prebtn.SetActive(true);
        nextbtn.SetActive(true);
        LevelModes.SetActive(true);
        LevelModes.transform.GetChild(0).gameObject.SetActive(true);
        index = 0;
        backbtn = 0;
    }


    public void SelectedLevel(string levelname)
    {
        loadingScreen.SetActive(true);
        // The coroutine waits before loading, so LevelName is saved below before the scene
        // changes.
        StartCoroutine(Play_Button());

        PlayerPrefs.SetString("LevelName", levelname);
        print(PlayerPrefs.GetString("LevelName"));

        // WaitForSeconds counts scaled time. If timeScale were still 0, the three-second wait
        // would never end and the scene would not load.
        Time.timeScale = 1;     
    }

    IEnumerator Play_Button()
    {
        yield return new WaitForSeconds(3.0f);
        yield return SceneManager.LoadSceneAsync("levels");
    }
}
