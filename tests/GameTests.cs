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
    static readonly Color32 Green = new Color32(100, 255, 0, 255);
    static readonly Color32 Grey = new Color32(170, 170, 170, 255);

    //empty PlayerPrefs, the statics reset
    static void Fresh()
    {
        PlayerPrefs.DeleteAll();
        MenuManager.CheckGun = MenuManager.CheckGunTemp = MenuManager.CheckStage = GunManager.GoNext = 0;
        CharacterDamage.EnemyCounter = CharacterDamage.CompleterChecker = WeaponEffects.TargetHitsCounter = 0;
        Time.timeScale = 1;
        Advertisement.Shows = 0;
        UnityPurchasing.Pays = false;
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.Quit = false;
        Engine.Scenes = Scenes.All;
    }

    //scene of example's, loaded and its first frame played
    static void Load(int scene)
    {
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
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    //example's program, fed these lines
    static string Play(string lines)
    {
        Console.SetIn(new StringReader(lines));
        return Out(() => typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
    }

    [Fact]
    public void Start_LoadsTheMenuTwoSecondsAfterTheLoadingScene_WithTheSavedCoins()
    {
        Fresh();
        PlayerPrefs.SetInt("Coins", 700);
        string printed = Play("wait 1.9\nshow\nwait 0.1\nshow\n");
        Assert.InRange(printed.IndexOf("Loading ("), 0, printed.IndexOf("scene 1 loaded"));
        Assert.InRange(printed.IndexOf("TotalCoins \"700\""), printed.IndexOf("scene 1 loaded"), printed.Length);
    }

    [Fact]
    public void CharacterDamage_CompletesOnTheLastEnemy_FailsOnThePlayer()
    {
        Fresh();
        Load(2);
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        O("Enemy1").GetComponent<CharacterDamage>().ApplyDamage(60);
        O("Enemy2").GetComponent<CharacterDamage>().ApplyDamage(100);
        Assert.False(On("Enemy1"));
        Assert.Equal(2, CharacterDamage.EnemyCounter);
        Assert.Equal(0, CharacterDamage.CompleterChecker);
        O("Enemy3").GetComponent<CharacterDamage>().ApplyDamage(100);
        Assert.Equal(1, CharacterDamage.CompleterChecker);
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
        S<MenuManager>().ShowAds();
        Assert.Equal(1, Advertisement.Shows);
    }
}
