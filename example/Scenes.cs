// The game's three scenes by build index, built in code as Unity's scene files would:
// the named objects, the scripts and the public fields that they read. Art is a blank object.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders that the engine calls on each load. Every GameObject constructor adds itself to
/// Engine.Objects, so a builder only creates objects. The fields it fills are in place before
/// Engine.Frame runs Awake and Start in that same frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Position is the build index: 0 runs Loading, 1 Menu and 2 Game. Engine.Frame clears
    /// Engine.Objects before calling one, so every load builds a fresh set of objects.
    /// </summary>
    public static readonly Action[] All = { Loading, Menu, Game };

    /// <summary>
    /// Passing false gives an object that is hidden from the start, and Engine.Frame skips its
    /// scripts until something activates it.
    /// </summary>
    static GameObject Obj(string name, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Returns the component, not the object, so a caller that needs the object reads .gameObject,
    /// as the settings buttons do.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    //name + first .. name + last, at distinct positions
    static GameObject[] Many(string name, int first, int last, Action<GameObject> fit = null)
    {
        // Many("Gun", 1, 3) gives Gun1, Gun2 and Gun3 at x 1, 2 and 3. A last one below first
        // gives an empty array, and anything lower throws because the length would be negative.
        GameObject[] all = new GameObject[last - first + 1];
        for (int i = 0; i < all.Length; i++)
        {
            all[i] = Obj(name + (first + i));
            all[i].transform.position = new Vector3(first + i, 0, 0);
            if (fit != null)
            {
                // fit runs after the name and position are set, so it may overwrite the position,
                // as the gun points do.
                fit(all[i]);
            }
        }
        return all;
    }

    static void Loading()
    {
        Add<Loading>("Loading");
    }

    static void Menu()
    {
        MenuManager m = Add<MenuManager>("Menu");
        m.MenuCamera = Obj("MenuCamera");
        m.MenuPanel = Obj("MenuPanel");
        m.StagesPanel = Obj("StagesPanel");
        m.LoadingPanel = Obj("LoadingPanel");
        m.TotalCoins = Add<Text>("TotalCoins");
        m.BuyText = Add<Text>("BuyText");
        m.Gun = Many("Gun", 1, 3, o => o.AddComponent<RotateMe>().ySpeed = 1);
        m.GunDetail = Many("GunDetail", 1, 3);
        m.GunInfoAnim = Add<Animator>("GunInfo");
        m.LockStage = Many("Lock", 1, 15);
        m.BuyButton = Obj("BuyButton");
        m.PlayerForHide = Obj("PlayerForHide");
        m.ExitPanel = Obj("ExitPanel");
        m.PrivacyPanel = Obj("PrivacyPanel", false);
        m.CustomAdPanel = Obj("CustomAdPanel", false);
        m.IAPPanel = Obj("IAPPanel", false);
        m.LangPanel = Obj("LangPanel", false);

        SelectLanguage l = Add<SelectLanguage>("Language");
        l.LangPatti = Many("Lang", 1, 4, o => o.AddComponent<Image>());
        l.LangCodeStr = new[] { "EN", "FR", "DE", "ES" };
        l.OkBtn = Obj("OkBtn");
        l.LanguageCode = Add<Text>("LanguageCode");
        l.LanguageCode2 = Add<Text>("LanguageCode2");

        GameSettingS s = Add<GameSettingS>("Settings");
        s.HighBtn = Add<Image>("HighBtn").gameObject;
        s.MediamBtn = Add<Image>("MediamBtn").gameObject;
        s.LowBtn = Add<Image>("LowBtn").gameObject;
        s.SoundOn = Add<Image>("SoundOn").gameObject;
        s.SoundOff = Add<Image>("SoundOff").gameObject;

        IAPManager iap = Add<IAPManager>("IAP");
        // The store writes to the same coin text and lock objects that the menu shows, so a
        // purchase shows up there directly.
        iap.TotalCoinText = m.TotalCoins;
        iap.LevelLocks = m.LockStage;

        Add<AdsManager>("Ads");
    }

    static void Game()
    {
        GameManager g = Add<GameManager>("Game");
        g.Player = Add<CharacterDamage>("Player").gameObject;
        // IsPlayer makes this character's death mark the stage failed instead of counting as an
        // enemy kill.
        g.Player.GetComponent<CharacterDamage>().IsPlayer = true;
        g.PlayerCamera = Add<Camera>("PlayerCamera").gameObject;
        g.Position = Many("Position", 0, 15);
        g.Stages = Many("Stage", 0, 15);
        g.MissionDetail = Many("MissionDetail", 0, 6);

        GunInstentiate spawn = Add<GunInstentiate>("GunSpawn");
        // The three gun templates stay hidden. Instantiate in this engine makes a new active
        // object whose name ends in "(Clone)".
        spawn.Gun = new[] { Obj("Pistol", false), Obj("Rifle", false), Obj("Sniper", false) };
        // Raises every gun point to y 1, so GunPosition1 is at (1, 1, 0).
        spawn.GunPosition = Many("GunPosition", 0, 15, o => o.transform.position = new Vector3(o.transform.position.x, 1, 0));

        GunManager ui = Add<GunManager>("GameUI");
        ui.GamePanel = Obj("GamePanel");
        ui.CompletePanel = Obj("CompletePanel");
        ui.PausePanel = Obj("PausePanel");
        ui.FailPanel = Obj("FailPanel");
        ui.UItut = Obj("UItut");
        ui.RatingPanel = Obj("RatingPanel");
        ui.HealthBar = Obj("HealthBar");

        // TotalEnemies matches the three enemies made here, so the third kill completes the stage.
        Many("Enemy", 1, 3, o => o.AddComponent<CharacterDamage>().TotalEnemies = 3);
        // Eight targets, each with a WeaponEffects script that adds to the shared static hit
        // count.
        Many("Target", 1, 8, o => o.AddComponent<WeaponEffects>());

        Add<AdsManager>("Ads");
    }
}
