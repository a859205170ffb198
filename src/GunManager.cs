/*
 * Runs the in-game panels and the end of a stage. Update polls static counters on WeaponEffects
 * and CharacterDamage. It starts ShowComplete after eight target hits or when CompleterChecker is
 * 1, and ShowFail when CompleterChecker is 2, then resets the flag so each coroutine starts only
 * once. The restart, menu and next handlers clear those statics before loading a scene, because
 * statics keep their values across scene loads. GoNext is a static handoff that MenuManager.Start
 * reads to open the stage list directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunManager : MonoBehaviour {

    public GameObject GamePanel;
    public GameObject CompletePanel;
    public GameObject PausePanel;
    public GameObject FailPanel;
    public GameObject UItut;

    public GameObject RatingPanel;

    public GameObject HealthBar;

    public static int GoNext = 0;


    // Use this for initialization
    void Start () {

        // Time.timeScale also keeps its value across scene loads, so it is reset here as well.
        Time.timeScale = 1;
        RatingPanel.SetActive(false);
        GamePanel.SetActive(true);
        CompletePanel.SetActive(false);
        PausePanel.SetActive(false);
        FailPanel.SetActive(false);
        UItut.SetActive(false);
        StartCoroutine(HideGamePanel());


    }


    public void ShowTutPanel()
    {
        if (MenuManager.CheckStage == 0 || MenuManager.CheckStage == 1)
        {
            UItut.SetActive(true);
        }

    }


    IEnumerator HideGamePanel()
    {
        yield return new WaitForSeconds(0.01f);
        GamePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (WeaponEffects.TargetHitsCounter >= 8)
        {
            StartCoroutine(ShowComplete());
            WeaponEffects.TargetHitsCounter = 0;
        }
        if (CharacterDamage.CompleterChecker == 1)

        {
            StartCoroutine(ShowComplete());
            CharacterDamage.CompleterChecker = 0;
        }



        if (CharacterDamage.CompleterChecker == 2)

        {
            StartCoroutine(ShowFail());
            CharacterDamage.CompleterChecker = 0;
        }
    }





    public IEnumerator ShowComplete()
    {
        HealthBar.SetActive(false);


        GamePanel.SetActive(false);
        // Completing stage s stores L(s+1) = 1, which MenuManager.Start reads to hide
        // LockStage[s]. For example, finishing stage 0 writes L1 and unlocks the first LockStage
        // entry.
        PlayerPrefs.SetInt("L" + (MenuManager.CheckStage + 1), 1);

        // Every completion adds 500 coins, including replays of a stage already finished.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);


        yield return new WaitForSeconds(1.5f);

        // The rating panel appears only on even-numbered stages, and only until RateUs stores
        // Rated = 1.
        if (MenuManager.CheckStage % 2 == 0 && PlayerPrefs.GetInt("Rated") != 1 )
        {
            RatingPanel.SetActive(true);
        }
        ShowPauseFailCompleteAds();
        CompletePanel.SetActive(true);




    }


    public IEnumerator ShowFail ()
    {


        HealthBar.SetActive(false);
        GamePanel.SetActive(false);
        // A failure shows the ad before its 1 second wait, while a completion shows it after its
        // 1.5 second wait.
        ShowPauseFailCompleteAds();

        yield return new WaitForSeconds(1f);
        FailPanel.SetActive(true);
    }




    public void Pause ()
    {
        HealthBar.SetActive(false);
        StartCoroutine(ShowPause());


    }

    IEnumerator ShowPause()

    {
        GamePanel.SetActive(false);
        PausePanel.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        // WaitForSeconds runs on scaled time, so time is frozen only after the wait ends. If
        // Resume hides the panel during those 0.4 seconds, time is not frozen at all.
        if (PausePanel.activeSelf)
        {
            Time.timeScale = 0;
        }

    }

    void ShowPauseFailCompleteAds()
    {
        AdsManager.Instance.showInterstatial();

    }

    public void Resume ()
    {
        Time.timeScale = 1;
        HealthBar.SetActive(true);

        GamePanel.SetActive(true);
        PausePanel.SetActive(false);
    }


    public void Restart ()
    {
        Time.timeScale = 1;
        AdsManager.Instance.showInterstatial();
        CharacterDamage.EnemyCounter = 0;
        CharacterDamage.CompleterChecker = 0;

        Application.LoadLevel(Application.loadedLevel);


    }
        /// <summary>
        /// Works like Restart but without the interstitial ad.
        /// </summary>
        public void FailToRestart()
    {
        Time.timeScale = 1;
        CharacterDamage.EnemyCounter = 0;
        CharacterDamage.CompleterChecker = 0;
        Application.LoadLevel(Application.loadedLevel);


    }


    public void Menu ()
    {
        Time.timeScale = 1;
        AdsManager.Instance.showInterstatial();
        CharacterDamage.EnemyCounter = 0;
        CharacterDamage.CompleterChecker = 0;

        Application.LoadLevel(1);


    }

    /// <summary>
    /// GoNext is set before build index 1 loads, so that MenuManager.Start there switches straight
    /// to the stages panel and then clears the flag.
    /// </summary>
    public void Next ()
    {
        Time.timeScale = 1;
        CharacterDamage.EnemyCounter = 0;
        CharacterDamage.CompleterChecker = 0;
        GoNext = 1;

        Application.LoadLevel(1);


    }


    public void CustomAdFunction(string adlink)
    {
        Application.OpenURL(adlink);
    }


    public void RateUs(string adlink)
    {
        Application.OpenURL(adlink);

        // Storing Rated = 1 stops later ShowComplete calls from showing the rating panel.
        PlayerPrefs.SetInt("Rated", 1);
    }


}
