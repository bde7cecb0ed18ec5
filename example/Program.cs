// Unity is not here, so this program does Unity's part: it puts the prefabs under their
// Resources paths, runs the frames and presses the buttons a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts from Main: RegisterPrefabs fills Resources first, then each step calls
/// one public handler of a screen, and Show prints the screen UIManager has on top. Frames moves
/// the MovementEffects clock.
/// </summary>
public static class Program
{
    /// <summary>
    /// Puts under their paths the prefabs that carry the game's scripts, as the editor holds them.
    /// Screens with no script, icon art and sounds come as blank placeholders.
    /// </summary>
    public static void RegisterPrefabs()
    {
        // These Texts and renderers sit on GameObjects of their own rather than on children of the
        // prefab. Every instantiated copy of the screen therefore points at these same objects,
        // which is why Show can read them through any copy.
        RealmUI realm = New<RealmUI>("UI/ui_realm");
        realm.realmName = New<Text>("realmName");
        realm.bossName = New<Text>("bossName");
        realm.spAmount = New<Text>("spAmount");
        realm.textDisappear = New<Text>("textDisappear");
        realm.bossCopyBg = New<SpriteRenderer>("bossCopyBg");
        realm.aura = New<SpriteRenderer>("aura");
        // Fills five slots of the stars and auras arrays; sprite names start at aura1, not aura0,
        // and Show prints the name of whichever one the screen picks.
        for (int i = 0; i < 5; i++)
        {
            realm.stars[i] = new GameObject("star" + i);
            realm.auras[i] = new Sprite { name = "aura" + (i + 1) };
        }
        realm.arrows = new[] { new GameObject("arrowLeft"), new GameObject("arrowRight") };
        realm.bossPos = new GameObject("bossPos") { layer = 5 }.transform;
        for (int i = 0; i < realm.realmItemIcons.Length; i++)
        {
            realm.realmItemIcons[i] = New<RealmItemIcon>("reward" + i);
        }
        for (int i = 0; i < realm.dots.Length; i++)
        {
            realm.dots[i] = New<RealmRandomDot>("dot" + i);
        }
        realm.animator = New<Animator>("animator");
        realm.fullInfoWindow = new GameObject("fullInfoWindow");
        // fullInfoBg is added beside the Transform every GameObject already gets, so the window
        // carries two transforms.
        realm.fullInfoBg = realm.fullInfoWindow.AddComponent<RectTransform>();
        realm.fullInfoName = New<Text>("fullInfoName");
        realm.fullInfoDesc = New<Text>("fullInfoDesc");
        // The object registered here is the prefab itself; UIManager.OpenUI instantiates a copy,
        // so the screen Main works with is never this object.
        Resources.Register("UI/ui_realm", realm.gameObject);
        Resources.Register("UI/ui_menu_select_story", New<SelectStoryMenuUI>("UI/ui_menu_select_story").gameObject);
        Resources.Register("UI/ui_commonCostInfo", NewInfo<CommonCostInfoUI>("UI/ui_commonCostInfo"));
        Resources.Register("UI/ui_commonInfo", NewInfo<CommonInfoUI>("UI/ui_commonInfo"));
        // These paths are "Battle/" plus the bossPrefab names used in NewRealms.
        Resources.Register("Battle/boss_golem", NewBoss("Battle/boss_golem", new Vector3(10, -20, 0), new Vector3(0, 30, 0)));
        Resources.Register("Battle/boss_wyvern", NewBoss("Battle/boss_wyvern", new Vector3(-5, 0, 0), new Vector3(0, 60, 0)));
    }

    /// <summary>
    /// Each call makes a new GameObject named after the argument; AddComponent runs the component's
    /// Awake before it returns.
    /// </summary>
    private static T New<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    private static GameObject NewInfo<T>(string name) where T : CommonInfoUI, new()
    {
        T info = New<T>(name);
        info.title = New<Text>("title");
        info.message = New<Text>("message");
        info.YesBtn = New<Button>("YesBtn");
        return info.gameObject;
    }

    /// <summary>
    /// The golem, for example, gets its sprite at local position (10, -20, 0) and a realmUiOffset
    /// of (0, 30, 0). Instantiate copies the local position along with the prefab.
    /// </summary>
    private static GameObject NewBoss(string name, Vector3 spritePosition, Vector3 realmUiOffset)
    {
        SpriteRenderer boss = New<SpriteRenderer>(name);
        boss.sprite = new Sprite { name = name + "_sprite" };
        boss.transform.localPosition = spritePosition;
        boss.gameObject.AddComponent<Animator>();
        boss.gameObject.AddComponent<BattleBossBase>().realmUiOffset = realmUiOffset;
        return boss.gameObject;
    }

    /// <summary>
    /// In each realm, types and ids are both three entries long. Weapon entries use ids 100x and
    /// item entries use ids 200x.
    /// </summary>
    public static List<RealmData> NewRealms()
    {
        return new List<RealmData>
        {
            new RealmData { realmName = "熔岩遺跡", bossName = "岩石巨像", sp = 30, star = 3, bossPrefab = "boss_golem",
                types = new[] { DropgroupType.weapon, DropgroupType.item, DropgroupType.weapon }, ids = new[] { 1001, 2001, 1002 } },
            new RealmData { realmName = "風暴峽谷", bossName = "雷霆飛龍", sp = 50, star = 5, bossPrefab = "boss_wyvern",
                types = new[] { DropgroupType.item, DropgroupType.item, DropgroupType.weapon }, ids = new[] { 2002, 2003, 1003 } },
        };
    }

    /// <summary>
    /// Opens the realm screen through UIManager, as the game does.
    /// </summary>
    public static RealmUI OpenRealm(List<RealmData> p_realms, int p_idx, RealmUI.AnimatorState p_state = RealmUI.AnimatorState.FIND)
    {
        // ResourceManager.Load calls back before returning, so realm is already set when Setup
        // runs on the next line.
        RealmUI realm = null;
        UIManager.instance.OpenUI<RealmUI>("UI/ui_realm", ui => realm = ui);
        realm.Setup(p_realms, p_idx, p_state);
        return realm;
    }

    public static void Frames(int p_count)
    {
        for (int i = 0; i < p_count; i++)
        {
            // Each frame adds 0.1 s to the clock, so Frames(3) resumes every coroutine whose
            // resume time is at most 0.3 s past the start.
            Timing.Update(0.1f);
        }
    }

    private static void Show(string p_step, RealmUI p_realm = null)
    {
        // currentUI is null when no screen is open, and that case prints as none.
        Console.WriteLine("== {0}: current screen {1}", p_step, UIManager.instance.currentUI?.name ?? "none");
        if (p_realm == null)
        {
            return;
        }
        Console.WriteLine("   {0} / {1} / SP {2} / aura {3} / stars lit {4} / {5}", p_realm.realmName.text, p_realm.bossName.text,
            p_realm.spAmount.text, p_realm.aura.sprite.name, p_realm.stars.Count(star => star.activeSelf), p_realm.textDisappear.text);
        // Last() takes the last child under bossPos and throws if there is none. For that reason a
        // realm is passed here only once its screen has been set up.
        Console.WriteLine("   boss {0} shown {1} at bossPos {2}, copy background {3}; rewards shown {4}", p_realm.bossCopyBg.sprite?.name,
            p_realm.bossPos.Cast<Transform>().Last().gameObject.activeSelf, p_realm.bossPos.localPosition,
            p_realm.bossCopyBg.transform.localPosition, p_realm.realmItemIcons.Count(icon => icon.gameObject.activeSelf));
    }

    public static void Main()
    {
        // This must come before any screen opens. Otherwise Resources.Load hands back a blank
        // GameObject that carries none of the scripts.
        RegisterPrefabs();
        Application.quitting += () => Console.WriteLine("== Application quitting");
        // One printing listener per EventID; the foreach variable is captured fresh on each pass,
        // so each listener prints its own id.
        foreach (EventManager.EventID id in Enum.GetValues(typeof(EventManager.EventID)))
        {
            EventManager.instance.AddListener(id, args => Console.WriteLine("[Event] {0}({1})", id, string.Join(", ", args)));
        }

        // The first scene holds the two managers.
        new GameObject("SeniaACTkManager").AddComponent<SeniaACTkManager>();
        SeniaAnalyticsManager analytics = new GameObject("SeniaAnalyticsManager").AddComponent<SeniaAnalyticsManager>();
        // Instance is set only once StartDetection has run, so this prints whether creating the
        // managers started detection.
        Console.WriteLine("== Anti-cheat keys set, detection started: {0}", ObscuredCheatingDetector.Instance != null);

        MenuUI menu = new GameObject("ui_menu").AddComponent<MenuUI>();
        // Show runs after every press, so the output gives the current screen after each button,
        // including the repeated Character and Story presses.
        foreach ((string label, Action press) in new (string, Action)[] { ("Character", menu.OnClickCharacter), ("Character", menu.OnClickCharacter),
            ("Story", menu.OnClickStory), ("Skill", menu.OnClickSkill), ("Story", menu.OnClickStory), ("Story", menu.OnClickStory) })
        {
            press();
            Show("Menu " + label);
        }

        SeniaPlayerData player = SeniaPlayerData.instance;
        // 150 Violet is above the price of 100 in bagSpaceCost.y.
        player.Violet = 150;
        // With the default bagSpace of 50, this fills the bag with items 1 to 50, so
        // IsNeedAddBagSpace reports true.
        player.ListBagItem.AddRange(Enumerable.Range(1, player.bagSpace));
        long now = SeniaPlayerData.GetUnixTimeNow;
        // Realm 0 expires 3725 s from now (1 h 2 min 5 s) and realm 1 expires 90000 s from now (25
        // h).
        player.ListRealmRemainTime.AddRange(new[] { now + 3725, now + 90000 });
        List<RealmData> realms = NewRealms();

        RealmUI realm = OpenRealm(realms, 0);
        Frames(3);
        Show("Realm screen opened (FIND)", realm);
        // These animation events are called by hand because the Animator here only records Play.
        realm.OnDotAnimationStart();
        Console.WriteLine("   dot 1 moved to {0}", realm.dots[1].transform.localPosition);
        realm.OnBossImgActive();
        realm.OnRewardActiveFade();
        realm.OnAnimationEnd();
        Show("Animation events played", realm);

        realm.OnClickRightArrow();
        Frames(3);
        Show("Right arrow (DEFAULT)", realm);
        // With two realms, a second right press comes back round to index 0.
        realm.OnClickRightArrow();
        Frames(3);
        Show("Right arrow wraps to the first realm", realm);

        // Both calls go through the callback the realm screen passed to RealmItemIcon.Setup.
        realm.realmItemIcons[1].OnPointerDown();
        Console.WriteLine("== Reward pressed: info window shown {0}: {1} - {2}", realm.fullInfoWindow.activeSelf, realm.fullInfoName.text, realm.fullInfoDesc.text);
        realm.realmItemIcons[1].OnPointerUp();
        Console.WriteLine("== Reward released: info window shown {0}", realm.fullInfoWindow.activeSelf);

        realm.OnClickChallengeNow();
        // GetComponent<CommonInfoUI> also finds a CommonCostInfoUI, since that class derives from
        // it.
        CommonInfoUI prompt = UIManager.instance.currentUI.GetComponent<CommonInfoUI>();
        Show("Challenge now on a full bag");
        Console.WriteLine("   {0} / Yes enabled {1}", prompt.message.text, prompt.YesBtn.interactable);
        // Yes runs the prompt's callback before closing the prompt. A box that the callback opens
        // is therefore the current screen afterwards, and info reads that box.
        prompt.OnClickYesBtn();
        CommonInfoUI info = UIManager.instance.currentUI.GetComponent<CommonInfoUI>();
        Show("Yes");
        Console.WriteLine("   {0} / bag space {1}, Violet {2}", info.message.text, player.bagSpace, player.Violet);
        info.OnClickYesBtn();
        realm.OnClickChallengeNow();
        Show("Challenge now with room in the bag");

        realm = OpenRealm(realms, 1);
        Frames(3);
        realm.OnClickChallageLater();
        Show("Challenge later");
        Console.WriteLine("   boss shown {0}", realm.bossPos.gameObject.activeSelf);

        // Moving realm 0's expiry one second into the past means the next opening finds its time
        // up.
        player.ListRealmRemainTime[0] = now - 1;
        OpenRealm(realms, 0);
        Frames(3);
        Show("Realm whose time is up");

        // A development build draws the analytics test buttons.
        Debug.isDebugBuild = true;
        // Each pass sets the pressed label and then calls OnGUI through SendMessage, so
        // GUILayout.Button returns true only for the button with that label.
        foreach (string label in new[] { SeniaAnalyticsManager.ADS_REWARD_VIOLET, SeniaAnalyticsManager.ADS_REWARD_SP5X, SeniaAnalyticsManager.ADS_REWARD_SP1X })
        {
            GUILayout.pressedLabel = label;
            analytics.gameObject.SendMessage("OnGUI");
        }
        SeniaAnalyticsManager.LogLevelup(12);
        SeniaAnalyticsManager.LogAdsReward("1");
        SeniaAnalyticsManager.LogArea("3");
        SeniaAnalyticsManager.LogMap("7");
        SeniaAnalyticsManager.LogClearPrologue("done");

        // This runs the callback given to StartDetection. PlayerPrefs.GetInt gives 0 if IsCheater
        // was never saved.
        ObscuredCheatingDetector.RaiseDetection();
        Console.WriteLine("== Cheating detected: cheater {0}, saved IsCheater={1}", player.IsCheater, PlayerPrefs.GetInt("IsCheater"));
    }
}
