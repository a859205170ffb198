/*
 * Runs the game's scripts on the console engine and checks what they leave behind. Each test calls
 * Fresh to empty the saved prefs and reset the shared statics, then Load to build a scene by build
 * index and play its first frame. It then calls script methods, presses keys or plays frames
 * through Engine, and checks object activity, texts, colours, PlayerPrefs and the stub ad count.
 * Out captures what a call prints, and Play runs the example program on given input lines.
 * Parallel runs are switched off because every test shares Engine's statics, PlayerPrefs.txt and
 * the Console streams.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Lit and unlit colours that the settings test expects the scripts to give the quality and
    /// sound buttons.
    /// </summary>
    static readonly Color32 Green = new Color32(100, 255, 0, 255);
    static readonly Color32 Grey = new Color32(170, 170, 170, 255);

    //empty PlayerPrefs, the statics reset
    static void Fresh()
    {
        // DeleteAll also rewrites PlayerPrefs.txt empty, so a value saved by an earlier test
        // cannot leak into this one.
        PlayerPrefs.DeleteAll();
        MenuManager.CheckGun = MenuManager.CheckGunTemp = MenuManager.CheckStage = GunManager.GoNext = 0;
        CharacterDamage.EnemyCounter = CharacterDamage.CompleterChecker = WeaponEffects.TargetHitsCounter = 0;
        Time.timeScale = 1;
        Advertisement.Shows = 0;
        UnityPurchasing.Pays = false;
        // IAPManager keeps its store controller in a private static field that outlives the scene,
        // so it is cleared through reflection.
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.Quit = false;
        // Load needs Engine.Scenes set, and a test that never calls Play would otherwise have
        // none.
        Engine.Scenes = Scenes.All;
    }

    //scene of example's, loaded and its first frame played
    static void Load(int scene)
    {
        // LoadLevel only marks the scene as pending, and the Frame after it builds the scene and
        // runs Awake, Start and Update once.
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    static GameObject O(string name)
    {
        return GameObject.Find(name);
    }

    static bool On(string name)
    {
        return O(name).activeSelf;
    }

    static T S<T>() where T : Component
    {
        // Returns the first T in creation order across the scene's objects, and throws if no
        // object has one.
        return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    //what the call prints
    static string Out(Action call)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            call();
        }
        finally
        {
            // Console.Out is restored in finally, so a failing call does not leave later output
            // captured.
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    //example's program, fed these lines
    static string Play(string lines)
    {
        // Program reads lines until ReadLine gives null, so the end of this reader ends its loop
        // unless a quit comes first.
        Console.SetIn(new StringReader(lines));
        return Out(() => typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
    }

    [Fact]
    public void Start_LoadsTheMenuTwoSecondsAfterTheLoadingScene_WithTheSavedCoins()
    {
        Fresh();
        PlayerPrefs.SetInt("Coins", 700);
        // 1.9 s is Math.Round(121.6) = 122 frames, 123 with the first one (about 1.92 s), and 0.1
        // s adds 6 (about 2.02 s). The first show must therefore still list the Loading object,
        // and the second must list the menu's saved coins.
        string printed = Play("wait 1.9\nshow\nwait 0.1\nshow\n");
        Assert.InRange(printed.IndexOf("Loading ("), 0, printed.IndexOf("scene 1 loaded"));
        Assert.InRange(printed.IndexOf("TotalCoins \"700\""), printed.IndexOf("scene 1 loaded"), printed.Length);
    }

    [Fact]
    public void CharacterDamage_CompletesOnTheLastEnemy_FailsOnThePlayer()
    {
        Fresh();
        Load(2);
        // Two 60 hits take Enemy1 from 100 to -20, so it is hidden and counted once; the third hit
        // returns early because HitPoints is already at or below zero.
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        // Enemy2 makes the counter 2, one short of TotalEnemies 3, so the stage is not complete
        // yet.
        O("Enemy2").GetComponent<CharacterDamage>().ApplyDamage(100);
        Assert.False(On("Enemy1"));
        Assert.Equal(2, CharacterDamage.EnemyCounter);
        Assert.Equal(0, CharacterDamage.CompleterChecker);
        O("Enemy3").GetComponent<CharacterDamage>().ApplyDamage(100);
        Assert.Equal(1, CharacterDamage.CompleterChecker);
        // The test expects a script to read the completion flag on the next frame, reset it to 0
        // and pay 500 coins.
        Engine.Frame();
        Assert.Equal(0, CharacterDamage.CompleterChecker);
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        O("Player").GetComponent<CharacterDamage>().ApplyDamage(100);
        Assert.Equal(2, CharacterDamage.CompleterChecker);
    }

    [Fact]
    public void Interstitials_ShownWhereAsked_NoneOnceAdsAreRemoved()
    {
        Fresh();
        Load(1);
        S<MenuManager>().ShowAds();
        Assert.Equal(1, Advertisement.Shows);
        PlayerPrefs.SetInt("ADSUNLOCK", 1);
        // With ADSUNLOCK at 1, AdsManager skips Advertisement.Show, so the count stays at 1.
        S<MenuManager>().ShowAds();
        Assert.Equal(1, Advertisement.Shows);
    }

    [Fact]
    public void FirstLaunch_ChoosesALanguage_ThenShowsThePrivacyNoticeOnce_KeysReloadAndWipe()
    {
        Fresh();
        Load(1);
        Assert.True(On("LangPanel") && On("OkBtn"));
        // With empty prefs, the language panel opens and all four entries start in the unselected
        // grey.
        Assert.All(S<SelectLanguage>().LangPatti, l => Assert.Equal(new Color32(73, 73, 73, 255), l.GetComponent<Image>().color));
        // Index 2 is the third entry, Lang3, and LangCodeStr[2] gives "DE" for both code texts.
        S<SelectLanguage>()._SelectLanguage(2);
        Assert.Equal(new Color32(0, 180, 0, 255), O("Lang3").GetComponent<Image>().color);
        Assert.Equal(new Color32(73, 73, 73, 255), O("Lang1").GetComponent<Image>().color);
        Assert.Equal("DE", O("LanguageCode").GetComponent<Text>().text);
        Assert.Equal("DE", O("LanguageCode2").GetComponent<Text>().text);
        S<MenuManager>().SelectLangFirst();
        Engine.Frame();
        Assert.True(On("PrivacyPanel"));
        Assert.False(On("LangPanel") || On("OkBtn"));
        // A pressed key is seen only in the next frame, and a load asked for in that frame happens
        // at the start of the one after, hence the two frames. After P, the saved language is
        // still shown and the privacy notice is not.
        Engine.Press(KeyCode.P);
        Engine.Frame();
        Engine.Frame();
        Assert.False(On("PrivacyPanel") || On("LangPanel"));
        Assert.Equal(new Color32(0, 180, 0, 255), O("Lang3").GetComponent<Image>().color);
        // The test expects R to clear the saved choices, so the reloaded menu asks for the
        // language again.
        Engine.Press(KeyCode.R);
        Engine.Frame();
        Engine.Frame();
        Assert.True(On("LangPanel"));
    }

    [Fact]
    public void Settings_SetQualityAndSound_LightTheirButtons_AndArePutBackOnLoad()
    {
        Fresh();
        Load(1);
        GameSettingS settings = S<GameSettingS>();
        // Buttons 1, 2 and 3 are expected to give quality levels 5, 3 and 0, and only the chosen
        // button is lit.
        settings.GraphicsSetting(1);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        settings.GraphicsSetting(3);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        settings.GraphicsSetting(2);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { Grey, Green, Grey }, new[] { "HighBtn", "MediamBtn", "LowBtn" }.Select(b => O(b).GetComponent<Image>().color));
        settings.SoundOnOff(0);
        Assert.Equal(1, AudioListener.volume);
        settings.SoundOnOff(1);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(new[] { Green, Grey }, new[] { "SoundOn", "SoundOff" }.Select(b => O(b).GetComponent<Image>().color));
        // Quality and volume are changed behind the scripts' backs, so the reload must put back
        // the saved 3 and 0 and relight the medium button.
        QualitySettings.SetQualityLevel(5, true);
        AudioListener.volume = 1;
        Load(1);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(Green, O("MediamBtn").GetComponent<Image>().color);
    }

    [Fact]
    public void GunBrowsing_ShowsOneGunAndItsPrice_StopsAtTheEnds_SelectGunChoosesIt()
    {
        Fresh();
        Load(1);
        MenuManager menu = S<MenuManager>();
        // At the first gun, PreviousGun stays at index 0, and that gun has no buy button.
        menu.PreviousGun();
        Assert.Equal(0, MenuManager.CheckGunTemp);
        Assert.False(On("BuyButton"));
        // Index 1 is expected to show only the second gun and its detail, play the "Guninfo2"
        // animation and ask 1500.
        menu.NextGun();
        Assert.Equal(new[] { false, true, false }, menu.Gun.Select(g => g.activeSelf));
        Assert.Equal(new[] { false, true, false }, menu.GunDetail.Select(g => g.activeSelf));
        Assert.Equal("Guninfo2", menu.GunInfoAnim.state);
        Assert.Equal("BUY 1500", menu.BuyText.text);
        Assert.True(On("BuyButton"));
        // A third NextGun stops at the last index 2, whose price is 3000.
        menu.NextGun();
        menu.NextGun();
        Assert.Equal(2, MenuManager.CheckGunTemp);
        Assert.Equal("BUY 3000", menu.BuyText.text);
        // An owned gun, or the AllGuns unlock, hides the buy button.
        PlayerPrefs.SetInt("Gun3", 1);
        menu.NextGun();
        Assert.False(On("BuyButton"));
        PlayerPrefs.SetInt("AllGuns", 1);
        menu.PreviousGun();
        Assert.False(On("BuyButton"));
        // After the walk back, the chosen index is 1. SelectGun is expected to lower the camera
        // from 50 to 0, keep index 1 and show one interstitial.
        menu.CameraUp();
        Assert.Equal(50, menu.MenuCamera.transform.position.y);
        menu.SelectGun();
        Assert.Equal(0, menu.MenuCamera.transform.position.y);
        Assert.Equal(1, MenuManager.CheckGun);
        Assert.Equal(1, Advertisement.Shows);
    }

    [Fact]
    public void BuyGun_TakesItsPriceWhenThereAreEnoughCoins_ElseOpensTheStore()
    {
        Fresh();
        PlayerPrefs.SetInt("Coins", 2999);
        Load(1);
        MenuManager menu = S<MenuManager>();
        menu.NextGun();
        menu.NextGun();
        // 2999 is one coin short of the 3000 gun, so the store panel opens and nothing is taken.
        menu.BuyGun();
        Assert.True(On("IAPPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gun3"));
        Assert.Equal("2999", menu.TotalCoins.text);
        menu.PreviousGun();
        // The second gun costs 1500, and 2999 - 1500 leaves 1499.
        menu.BuyGun();
        Assert.Equal(1, PlayerPrefs.GetInt("Gun2"));
        Assert.False(On("BuyButton"));
        Assert.Equal("1499", menu.TotalCoins.text);
    }

    [Fact]
    public void StageList_ShowsTheLocksKept_LoadGameLoadsTheStageTwoSecondsLater()
    {
        Fresh();
        PlayerPrefs.SetInt("L2", 1);
        Load(1);
        MenuManager menu = S<MenuManager>();
        // Only stage 2's lock is hidden because only L2 is saved.
        Assert.Equal(Enumerable.Range(1, 15).Select(i => i != 2), menu.LockStage.Select(l => l.activeSelf));
        menu.GotoStage();
        Assert.True(On("StagesPanel") && !On("MenuPanel"));
        menu.BackToMenu();
        Assert.True(On("MenuPanel") && !On("StagesPanel"));
        // After one frame the loading panel shows. 1.9 s (122 frames) is still short of the two
        // seconds, while 6 more frames reach the game scene with stage 3 shown.
        menu.LoadGame(3);
        Engine.Frame();
        Assert.True(On("LoadingPanel"));
        Assert.Equal(1, Advertisement.Shows);
        Engine.Run(1.9f);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Run(0.1f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(On("Stage3"));
        // AllLevels hides every lock, whatever L keys are saved.
        PlayerPrefs.SetInt("AllLevels", 1);
        Load(1);
        Assert.All(S<MenuManager>().LockStage, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void GameScene_SetsUpTheChosenStage_PlayerAndGun()
    {
        Fresh();
        // For stage 12, the test expects only Stage12, the last mission detail (index 6), the
        // player at Position12 and a camera far distance of 200. It also expects no gun clone and
        // no tutorial.
        MenuManager.CheckStage = 12;
        MenuManager.CheckGun = 2;
        Load(2);
        GameManager game = S<GameManager>();
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i == 12), game.Stages.Select(s => s.activeSelf));
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i == 6), game.MissionDetail.Select(s => s.activeSelf));
        Assert.Equal(O("Position12").transform.position, O("Player").transform.position);
        Assert.Equal(200, O("PlayerCamera").GetComponent<Camera>().far);
        Assert.Null(O("Sniper(Clone)"));
        S<GunManager>().ShowTutPanel();
        Assert.False(On("UItut"));
        // Stage 1 keeps the default far distance of 1000. Gun index 2 is the Sniper, cloned active
        // at GunPosition1, which is (1, 1, 0), and the tutorial shows.
        MenuManager.CheckStage = 1;
        Load(2);
        Assert.NotEqual(200, O("PlayerCamera").GetComponent<Camera>().far);
        Assert.Equal(O("GunPosition1").transform.position, O("Sniper(Clone)").transform.position);
        Assert.True(On("Sniper(Clone)"));
        S<GunManager>().ShowTutPanel();
        Assert.True(On("UItut"));
    }

    [Fact]
    public void StageComplete_ByEightHits_PaysOpensTheNextStage_ThenShowsThePanels()
    {
        Fresh();
        Load(2);
        // Each hit is followed by a frame, so the scripts see the count as it grows from 1 to 8.
        for (int i = 0; i < 8; i++)
        {
            O("Target1").GetComponent<WeaponEffects>().TargetHit();
            Engine.Frame();
        }
        Assert.False(On("HealthBar"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.False(On("CompletePanel"));
        // Coins are paid at once, but the complete and rating panels appear only after 1.5 s (96
        // frames).
        Engine.Run(1.5f);
        Assert.True(On("CompletePanel") && On("RatingPanel"));
        Assert.Equal(1, Advertisement.Shows);
        Assert.Contains("open https://rate.example", Out(() => S<GunManager>().RateUs("https://rate.example")));
        // The counter is preset to 8 before the reload, so this stage also completes, and this
        // time the rating panel is expected to stay hidden.
        WeaponEffects.TargetHitsCounter = 8;
        Load(2);
        Engine.Run(1.5f);
        Assert.True(On("CompletePanel") && !On("RatingPanel"));
        // Only the stage after the one played (CheckStage 0) is unlocked, so Lock1 is hidden and
        // Lock2 stays.
        Load(1);
        Assert.False(On("Lock1"));
        Assert.True(On("Lock2"));
    }

    [Fact]
    public void StageFailed_ShowsTheFailPanelASecondLater_FailToRestartReloads()
    {
        Fresh();
        Load(2);
        // The player's death is expected to show an ad on the next frame and the fail panel one
        // second (64 frames) later.
        O("Player").GetComponent<CharacterDamage>().ApplyDamage(100);
        Engine.Frame();
        Assert.Equal(1, Advertisement.Shows);
        Assert.False(On("FailPanel"));
        Engine.Run(1);
        Assert.True(On("FailPanel"));
        CharacterDamage.EnemyCounter = 2;
        // A restart must rebuild the scene, bring the player back and reset the enemy count that
        // the test set to 2.
        S<GunManager>().FailToRestart();
        Engine.Frame();
        Assert.True(On("Player") && !On("FailPanel"));
        Assert.Equal(0, CharacterDamage.EnemyCounter);
    }

    [Fact]
    public void InGameMenu_PauseResumeRestartMenuNext()
    {
        Fresh();
        Load(2);
        S<GunManager>().Pause();
        Assert.True(On("PausePanel") && !On("HealthBar"));
        // With timeScale 0, frames still run but Engine's clock does not advance, so nothing
        // waiting on WaitForSeconds resumes.
        Engine.Run(0.4f);
        Assert.Equal(0, Time.timeScale);
        S<GunManager>().Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.True(!On("PausePanel") && On("HealthBar") && On("GamePanel"));
        GameObject player = O("Player");
        CharacterDamage.EnemyCounter = 2;
        // Restart reloads scene 2, so Player is a new object and the kill count is reset. It is
        // expected to show no ad.
        S<GunManager>().Restart();
        Engine.Frame();
        Assert.NotSame(player, O("Player"));
        Assert.Equal(0, CharacterDamage.EnemyCounter);
        Assert.Equal(1, Advertisement.Shows);
        // Menu loads scene 1 with a second ad, and Next from the game opens the menu's stage list.
        S<GunManager>().Menu();
        Engine.Frame();
        Assert.True(On("MenuPanel"));
        Assert.Equal(2, Advertisement.Shows);
        Load(2);
        S<GunManager>().Next();
        Engine.Frame();
        Assert.True(On("StagesPanel") && !On("MenuPanel"));
    }

    [Fact]
    public void Store_IsDeclined_AndOncePaidGrantsEachProduct()
    {
        Fresh();
        Load(1);
        IAPManager store = S<IAPManager>();
        // With Pays unset the stub declines, and the test expects the failure reason to be printed
        // and nothing to be granted.
        Assert.Contains("PaymentDeclined", Out(store.Buy_With_doller_2));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins") + PlayerPrefs.GetInt("ADSUNLOCK"));
        UnityPurchasing.Pays = true;
        // Coins add up to 3000, then 9000, then 19000, and the ad removal and all-guns products
        // add none. Each product is also expected to set ADSUNLOCK, which is cleared before each
        // buy.
        foreach (var (buy, coins) in new (Action, int)[] { (store.Buy_With_doller_2, 3000), (store.Buy_With_doller_3, 9000), (store.Buy_With_doller_4, 19000), (store.BuyRemoveAds, 19000), (store.Buy_allguns, 19000) })
        {
            PlayerPrefs.SetInt("ADSUNLOCK", 0);
            buy();
            Assert.Equal(1, PlayerPrefs.GetInt("ADSUNLOCK"));
            Assert.Equal(coins.ToString(), O("TotalCoins").GetComponent<Text>().text);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("AllGuns"));
        store.Buy_allLevels();
        Assert.Equal(1, PlayerPrefs.GetInt("AllLevels"));
        Assert.All(store.LevelLocks, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void BackKey_OpensTheExitPanelOrClosesTheCustomAd_ExitGameEndsTheRun()
    {
        Fresh();
        Load(1);
        // With the custom ad hidden, Escape opens the exit panel and shows an ad. With it open,
        // Escape only closes it.
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(On("ExitPanel"));
        Assert.Equal(1, Advertisement.Shows);
        O("CustomAdPanel").SetActive(true);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.False(On("CustomAdPanel"));
        Assert.Equal(1, Advertisement.Shows);
        // Program calls ExitGame on the Menu object through reflection, and Application.Quit sets
        // Engine.Quit, so the loop ends before show prints anything.
        Assert.DoesNotContain("Menu (", Play("wait 2\nMenu ExitGame\nshow\n"));
    }

    [Fact]
    public void Links_OpenTheirAddresses()
    {
        Fresh();
        Load(1);
        MenuManager menu = S<MenuManager>();
        string opened = Out(() => { menu.RateUs("a"); menu.MoreGames("b"); menu.CustomAdFunction("c"); menu.PrivacyLink(); });
        // Carriage returns are removed so the comparison also holds where WriteLine ends lines
        // with "\r\n".
        Assert.Equal("open a\nopen b\nopen c\nopen https://privacy.example/policy\n", opened.Replace("\r", ""));
    }

    [Fact]
    public void RotateMe_TurnsTheShownGunEveryFrame()
    {
        Fresh();
        Load(1);
        // Load plays one frame and Run(1) plays 64 more, so 65 Updates at ySpeed 1 turn Gun1 by
        // 65. Gun2 is hidden, and Engine.Frame skips the scripts of hidden objects.
        Engine.Run(1);
        Assert.Equal(65, O("Gun1").transform.eulerAngles.y);
        Assert.Equal(0, O("Gun2").transform.eulerAngles.y);
    }
}
