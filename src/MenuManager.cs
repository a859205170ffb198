/*
 * Drives the main menu: first-run language and privacy prompts, stage locks, browsing guns and
 * buying them with coins, and loading the gameplay scene. It owns the statics that carry the
 * player's choices into gameplay. LoadGame sets CheckStage, and SelectGun sets CheckGun from the
 * browsed index CheckGunTemp; GameManager, GunInstentiate and GunManager read both after scene 2
 * loads. Start rebuilds the panels from PlayerPrefs each time the scene loads, so progress written
 * by GunManager and IAPManager appears on return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MenuManager : MonoBehaviour
{

    public GameObject MenuCamera;
    public GameObject MenuPanel;
    public GameObject StagesPanel;
    public GameObject LoadingPanel;

    public Text TotalCoins;


    /// <summary>
    /// Static, so the chosen gun survives the scene change. It changes only when SelectGun runs,
    /// not while browsing.
    /// </summary>
    public static int CheckGun = 0;


    public Text BuyText;

    public GameObject[] Gun;
    public GameObject[] GunDetail;

    /// <summary>
    /// The browsed gun index, kept between 0 and Gun.Length - 1 by NextGun and PreviousGun. Because
    /// it is static, browsing resumes at the same gun on the next menu load.
    /// </summary>
    static public int CheckGunTemp;

    static public int CheckStage;


    public Animator GunInfoAnim;

    public GameObject[] LockStage;

    public GameObject BuyButton;


    public GameObject PlayerForHide;

    public GameObject ExitPanel;

    public GameObject PrivacyPanel;

    public GameObject CustomAdPanel;

    public GameObject IAPPanel;

    public GameObject LangPanel;

    IEnumerator HidePlayer()
    {
        PlayerForHide.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        PlayerForHide.SetActive(false);
    }



    /// <summary>
    /// Moves FirstTime from any value other than 2 to 1, then reloads the scene so Start takes its
    /// privacy branch. Once FirstTime is 2, this does nothing.
    /// </summary>
    public void SelectLangFirst()
    {
        if ( PlayerPrefs.GetInt("FirstTime") !=2)
        {
            PlayerPrefs.SetInt("FirstTime" , 1);
            print("1");
            Application.LoadLevel(Application.loadedLevel);
        }
    }


    // Use this for initialization
    void Start()
    {



        TotalCoins.text = PlayerPrefs.GetInt("Coins").ToString();

        // While FirstTime is unset the language panel shows on every load, until SelectLangFirst
        // stores 1. At 1 the privacy panel shows once and the value becomes 2. At 2 both panels
        // stay hidden.
        if (PlayerPrefs.GetInt("FirstTime" ) != 1 && PlayerPrefs.GetInt("FirstTime" ) != 2 )
        {
            LangPanel.SetActive (true);
        }        
        else if (PlayerPrefs.GetInt("FirstTime") != 2)
        {
            PrivacyPanel.SetActive(true);
            print("2");
            PlayerPrefs.SetInt("FirstTime", 2);


        }
        else
        {
            PrivacyPanel.SetActive(false);
            LangPanel.SetActive(false);
        }




        MenuPanel.SetActive(true);
        StagesPanel.SetActive(false);
        LoadingPanel.SetActive(false);
        ExitPanel.SetActive(false);
        StartCoroutine(HidePlayer());

        for (int i = 0; i < LockStage.Length; i++)
        {
            // GunManager.ShowComplete writes L(i+1) when stage i is finished, so LockStage[i] is
            // hidden once that stage has been completed.
            if (PlayerPrefs.GetInt("L" + (i + 1)) == 1)
            {
                LockStage[i].SetActive(false);
            }
            else
            {
                LockStage[i].SetActive(true);
            }
        }

        ShowGun();




        //if complete any level make it Goback so player does not need to go menu to select gun
        if (GunManager.GoNext == 1)
        {
            // The flag is cleared here, so only the first menu load after Next opens on the stages
            // panel.
            GunManager.GoNext = 0;
            MenuPanel.SetActive(false);
            StagesPanel.SetActive(true);
        }




        // This runs after the per-level loop so that the AllLevels purchase overrides it.
        if (PlayerPrefs.GetInt("AllLevels") == 1)
        {
            for (int i = 0; i < LockStage.Length; i++)
            {
                LockStage[i].SetActive(false);
            }
        }

    }



    public void ExitGame()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))

        {
            // Escape first closes the custom ad panel if it is open. Otherwise it shows an
            // interstitial and the exit panel, and it does nothing while the exit panel is already
            // showing.
            if (CustomAdPanel.activeSelf)
            {
                CustomAdPanel.SetActive(false);
            }
            else if (!ExitPanel.activeSelf)
            {
                AdsManager.Instance.showInterstatial();
                ExitPanel.SetActive(false);
                ExitPanel.SetActive(true);
            }
        }
    }



    public void GotoStage()
    {
        MenuPanel.SetActive(false);
        StagesPanel.SetActive(true);

    }

    public void BackToMenu()
    {
        MenuCamera.transform.position = new Vector3(0, 0, 0);
        MenuPanel.SetActive(true);
        StagesPanel.SetActive(false);

    }



    public void SelectGun()
    {

        // Commits the browsed gun; NextGun and PreviousGun alone never change CheckGun.
        CheckGun = CheckGunTemp;
        MenuCamera.transform.position = new Vector3(0, 0, 0);
        AdsManager.Instance.showInterstatial();


    }


    public void LoadGame(int i)

    {
        // The stage goes into the static before the gameplay scene loads; ShowLoading then waits 2
        // seconds and loads build index 2.
        CheckStage = i;
        StagesPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        AdsManager.Instance.showInterstatial();

        StartCoroutine(ShowLoading());


    }



    IEnumerator ShowLoading()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevelAsync(2);


    }



    public void NextGun()
    {


        // At the last gun, NextGun only redraws. For example, with three guns CheckGunTemp stops
        // at 2.
        if (CheckGunTemp < Gun.Length - 1)
        {
            CheckGunTemp += 1;
        }

        ShowGun();

    }

    public void PreviousGun()
    {


        if (CheckGunTemp > 0)
        {
            CheckGunTemp -= 1;
        }

        ShowGun();

    }



    void ShowGun()
    {
        for (int i = 0; i < Gun.Length; i++)
        {

            if (i == CheckGunTemp)
            {
                Gun[i].SetActive(true);
                GunDetail[i].SetActive(true);

                // Animator state names are one-based, so index 1 plays Guninfo2.
                GunInfoAnim.Play("Guninfo" + (i + 1));

            }
            else
            {
                Gun[i].SetActive(false);
                GunDetail[i].SetActive(false);
            }
        }


        // Gun 1 costs 1500 and is owned through Gun2, gun 2 costs 3000 and is owned through Gun3,
        // and AllGuns owns both. Gun 0 has no buy button, and for indexes above 2 the button keeps
        // its previous state.
        if (CheckGunTemp == 1)
        {
            if (PlayerPrefs.GetInt("Gun2") == 1 || PlayerPrefs.GetInt("AllGuns") == 1)
            {
                BuyButton.SetActive(false);
            }
            else
            {
                BuyText.text = "BUY " + 1500;
                BuyButton.SetActive(true);
            }
        }

        else if (CheckGunTemp == 2)
        {
            if (PlayerPrefs.GetInt("Gun3") == 1 || PlayerPrefs.GetInt("AllGuns") == 1)
            {
                BuyButton.SetActive(false);
            }
            else
            {
                BuyText.text = "BUY " + 3000;
                BuyButton.SetActive(true);

            }
        }

        else if (CheckGunTemp == 0)
        {
            BuyButton.SetActive(false);
        }


        print(CheckGunTemp + " <-- Gun");

    }



    public void BuyGun()
    {
        if (CheckGunTemp == 1)
        {
            // On success the ownership key is set and the price is deducted. For example, 2000
            // coins leaves 500 after buying gun 1.
            if (PlayerPrefs.GetInt("Coins") >= 1500)
            {
                PlayerPrefs.SetInt("Gun2", 1);
                BuyButton.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1500);


            }
            else
            {
                // With too few coins the buy button stays up and the IAP panel opens so more coins
                // can be bought.
                BuyButton.SetActive(true);
                IAPPanel.SetActive(true);

                print("Not Enough Money . . . ");
            }
        }


        if (CheckGunTemp == 2)
        {
            if (PlayerPrefs.GetInt("Coins") >= 3000)
            {
                PlayerPrefs.SetInt("Gun3", 1);
                BuyButton.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 3000);


            }
            else
            {
                BuyButton.SetActive(true);
                print("Not Enough Money . . . ");
                IAPPanel.SetActive(true);
            }
        }
        // The label is refreshed whether or not anything was bought.
        TotalCoins.text = PlayerPrefs.GetInt("Coins").ToString();
    }



    /// <summary>
    /// Moves the menu camera to height 50; BackToMenu and SelectGun move it back to the origin.
    /// </summary>
    public void CameraUp()
    {
        MenuCamera.transform.position = new Vector3(0, 50, 0);

    }




    public void RateUs(string adlink)
    {
        Application.OpenURL(adlink);

    }

    public void MoreGames(string adlink)
    {
        Application.OpenURL(adlink);
    }


    public void CustomAdFunction(string adlink)
    {
        Application.OpenURL(adlink);
    }

    public void PrivacyLink()
    {
        Application.OpenURL("https://privacy.example/policy");
    }



    public void ShowAds()
    {
        AdsManager.Instance.showInterstatial();
    }





}
