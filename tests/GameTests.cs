/*
 * Exercises the menu, the realm screen, the bag-space prompt and the anti-cheat and analytics
 * managers as xUnit facts against Program's prefab registry and shared singletons. Each test gets
 * a new instance whose constructor registers prefabs, subscribes to three EventManager events and
 * resets the shared SeniaPlayerData fields. Tests open a realm through Program.OpenRealm and
 * advance frames so loading finishes. They then call click and animation-event handlers directly.
 * They assert on UI text, active flags, the played animator state, recorded events or logged
 * Firebase events. Player data and managers are shared, so every test depends on the constructor
 * reset and on tests not running in parallel.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

// The managers are singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu, the realm screen and the two managers, through the example's prefabs, with the rules
/// they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each subscribed event is stored as its id followed by its arguments joined with ", ", e.g.
    /// "RealmUIClose(False, 0)", so assertions check both order and payload as strings.
    /// </summary>
    private readonly List<string> m_events = new List<string>();
    private readonly SeniaPlayerData m_player = SeniaPlayerData.instance;
    private readonly List<RealmData> m_realms = Program.NewRealms();
    /// <summary>
    /// Read once per test; realm end times below are absolute Unix seconds built from it.
    /// </summary>
    private readonly long m_now = SeniaPlayerData.GetUnixTimeNow;

    public GameTests()
    {
        Program.RegisterPrefabs();
        foreach (EventManager.EventID id in new[] { EventManager.EventID.RealmClearTimeOver, EventManager.EventID.RealmUIClose, EventManager.EventID.UpdateVioletAmountWindow })
        {
            EventManager.instance.AddListener(id, args => m_events.Add(id + "(" + string.Join(", ", args) + ")"));
        }
        // Violet 150 is the baseline for the bag-space test: paying the 100 price leaves 50, which
        // is then too little for a second purchase.
        m_player.Violet = 150;
        m_player.bagSpace = 50;
        m_player.ListBagItem.Clear();
        m_player.ListRealmRemainTime.Clear();
        // Realm 0 ends 3725 seconds from now, which is 1 h 2 min 5 s and gives the countdown
        // asserted later; realm 1's 90000 seconds keeps it open.
        m_player.ListRealmRemainTime.AddRange(new[] { m_now + 3725, m_now + 90000 });
    }

    private static GameObject Current => UIManager.instance.currentUI;

    /// <summary>
    /// Single throws unless bossPos has exactly one child, so this also checks that exactly one
    /// boss was created.
    /// </summary>
    private static GameObject Boss(RealmUI realm) => realm.bossPos.Cast<Transform>().Single().gameObject;

    private RealmUI OpenLoaded(int idx, RealmUI.AnimatorState state = RealmUI.AnimatorState.FIND)
    {
        RealmUI realm = Program.OpenRealm(m_realms, idx, state);
        // Three frames let loading finish; before that, arrow clicks are ignored.
        Program.Frames(3);
        return realm;
    }

    [Fact]
    public void MenuCharacterTogglesSkillEnhance()
    {
        MenuUI menu = new GameObject().AddComponent<MenuUI>();
        menu.OnClickCharacter();
        GameObject screen = Current;
        Assert.Equal("UI/ui_skill_enhance", screen.name);
        menu.OnClickCharacter();
        // Unity's overloaded == treats a destroyed object as equal to null, so the second click is
        // shown to destroy the screen; a reference check would not see this.
        Assert.True(screen == null);
        menu.OnClickCharacter();
        Assert.Equal("UI/ui_skill_enhance", Current.name);
    }

    [Fact]
    public void MenuStoryTogglesAndSubMenusCloseEachOther()
    {
        MenuUI menu = new GameObject().AddComponent<MenuUI>();
        menu.OnClickCharacter();
        GameObject skill = Current;
        menu.OnClickStory();
        GameObject story = Current;
        Assert.True(skill == null);
        Assert.NotNull(story.GetComponent<SelectStoryMenuUI>());
        menu.OnClickSkill();
        // Opening Skill destroys the Story screen just as Story destroyed the skill screen.
        Assert.True(story == null);
        // Closing the sub-menus cleared the field, so Story opens again.
        menu.OnClickStory();
        story = Current;
        Assert.NotNull(story.GetComponent<SelectStoryMenuUI>());
        menu.OnClickStory();
        Assert.True(story == null);
    }

    [Fact]
    public void RealmScreenShowsRealmBossRewardsAndCountdown()
    {
        RealmUI realm = OpenLoaded(0);
        Assert.Equal(new[] { "熔岩遺跡", "岩石巨像", "30" }, new[] { realm.realmName.text, realm.bossName.text, realm.spAmount.text });
        Assert.Same(realm.auras[2], realm.aura.sprite);
        // Only the first three stars are active for realm 0.
        Assert.Equal(new[] { true, true, true, false, false }, realm.stars.Select(star => star.activeSelf));
        Assert.Equal("Battle/boss_golem_sprite", realm.bossCopyBg.sprite.name);
        Assert.Equal(5, Boss(realm).layer);
        Assert.Equal("(-10.0, 50.0, 0.0)", realm.bossPos.localPosition.ToString());
        Assert.Equal("(10.0, -20.0, 0.0)", realm.bossCopyBg.transform.localPosition.ToString());
        Assert.Equal(new[] { "WeaponIcon_S/ui_weaponicon_S2", "ItemIcon/ui_itemicon", "WeaponIcon_S/ui_weaponicon_S2" },
            realm.realmItemIcons.Select(icon => icon.transform.Cast<Transform>().Single().gameObject.name));
        // Either 04 or 05 seconds is accepted because a second may pass between reading m_now and
        // rendering: 3725 s is 01:02:05.
        Assert.Matches("^01:02:0[45]後消失$", realm.textDisappear.text);
    }

    [Fact]
    public void FindRevealsBossAndRewardsOnAnimationEventsWhileDefaultShowsThemAtOnce()
    {
        RealmUI realm = OpenLoaded(0);
        // In FIND state the boss and rewards start hidden and the find animation plays; each later
        // call runs the handler that the matching animation event triggers.
        Assert.False(Boss(realm).activeSelf);
        Assert.All(realm.realmItemIcons, icon => Assert.False(icon.gameObject.activeSelf));
        Assert.Equal(Animator.StringToHash("anim_ui_realm_find"), realm.animator.playedState);
        realm.OnDotAnimationStart();
        // The second dot's y position set by OnDotAnimationStart is compared to two decimal
        // places.
        Assert.Equal(146.95f, realm.dots[1].transform.localPosition.y, 2);
        realm.OnBossImgActive();
        Assert.True(Boss(realm).activeSelf);
        Assert.Equal(Animator.StringToHash("idle"), Boss(realm).GetComponent<Animator>().playedState);
        realm.OnRewardActiveFade();
        Assert.All(realm.realmItemIcons, icon => Assert.True(icon.gameObject.activeSelf));
        realm.OnAnimationEnd();
        Assert.Equal(Animator.StringToHash("anim_ui_realm_arrow"), realm.animator.playedState);

        Program.RegisterPrefabs();
        // In DEFAULT state the boss and rewards are already active and the arrow animation plays,
        // with no animation-event calls needed.
        realm = OpenLoaded(1, RealmUI.AnimatorState.DEFAULT);
        Assert.True(Boss(realm).activeSelf);
        Assert.All(realm.realmItemIcons, icon => Assert.True(icon.gameObject.activeSelf));
        Assert.Equal(Animator.StringToHash("anim_ui_realm_arrow"), realm.animator.playedState);
    }

    [Fact]
    public void ArrowsAreIgnoredWhileLoadingCycleWithWrapAndHideForOneRealm()
    {
        // No frames are advanced, so the first left click happens during loading and leaves the
        // name unchanged.
        RealmUI realm = Program.OpenRealm(m_realms, 0);
        realm.OnClickLeftArrow();
        Assert.Equal("熔岩遺跡", realm.realmName.text);
        Program.Frames(3);
        realm.OnClickLeftArrow();
        // Left from index 0 wraps to the last realm; right then returns to the first.
        Assert.Equal("風暴峽谷", realm.realmName.text);
        Program.Frames(3);
        realm.OnClickRightArrow();
        Assert.Equal("熔岩遺跡", realm.realmName.text);
        Assert.All(realm.arrows, arrow => Assert.True(arrow.activeSelf));
        // With a single realm, both arrows are hidden.
        realm.Setup(m_realms.Take(1).ToList(), 0);
        Assert.All(realm.arrows, arrow => Assert.False(arrow.activeSelf));
    }

    [Fact]
    public void ExpiredRealmClosesItself()
    {
        // An end time one second in the past closes the screen on load. It raises
        // RealmClearTimeOver, then RealmUIClose with false and the index, hides the boss and
        // destroys itself.
        m_player.ListRealmRemainTime[0] = m_now - 1;
        RealmUI realm = OpenLoaded(0);
        Assert.Equal(new[] { "RealmClearTimeOver()", "RealmUIClose(False, 0)" }, m_events);
        Assert.False(realm.bossPos.gameObject.activeSelf);
        Assert.True(realm == null);
    }

    [Fact]
    public void ChallengeNowClosesWithRoomAndPromptsOnAFullBag()
    {
        StringWriter output = new StringWriter();
        // Console output is captured so the click sound log can be checked.
        System.Console.SetOut(output);
        RealmUI realm = OpenLoaded(0);
        // 50 items fill the 50-slot bag, so Challenge opens the cost prompt and the realm stays
        // open.
        m_player.ListBagItem.AddRange(Enumerable.Range(0, 50));
        realm.OnClickChallengeNow();
        Assert.NotNull(Current.GetComponent<CommonCostInfoUI>());
        Assert.True(realm != null);
        m_player.ListBagItem.Clear();
        realm.OnClickChallengeNow();
        Assert.Contains("[Sound] Sound/btn_click", output.ToString());
        // With room in the bag, the screen closes with true and realm index 0.
        Assert.Equal("RealmUIClose(True, 0)", m_events.Last());
        Assert.True(realm == null);
    }

    [Fact]
    public void AddBagSpaceYesAddsSlotsForVioletAndIsDisabledWhenVioletIsShort()
    {
        m_player.ListBagItem.AddRange(Enumerable.Range(0, 50));
        OpenLoaded(0).OnClickChallengeNow();
        CommonInfoUI prompt = Current.GetComponent<CommonCostInfoUI>();
        Assert.Equal("背包空間不足\n是否花費100紫晶擴充背包？", prompt.message.text);
        Assert.True(prompt.YesBtn.interactable);
        prompt.OnClickYesBtn();
        // Yes adds 10 slots (50 to 60) and takes 100 Violet (150 to 50).
        Assert.Equal(new[] { 60, 50 }, new[] { m_player.bagSpace, m_player.Violet });
        Assert.Equal("背包空間已擴充\n50 → 60", Current.GetComponent<CommonInfoUI>().message.text);
        Assert.True(prompt == null);
        // The Violet window update is raised with True when the prompt opens and with False after
        // it closes, in that order.
        Assert.Equal(new[] { "UpdateVioletAmountWindow(True)", "UpdateVioletAmountWindow(False)" }, m_events);

        // 50 Violet is short of the price: Yes is disabled, and No closes with nothing bought.
        m_player.ListBagItem.AddRange(Enumerable.Range(0, 10));
        // 60 items now fill the enlarged 60-slot bag.
        OpenLoaded(0).OnClickChallengeNow();
        prompt = Current.GetComponent<CommonCostInfoUI>();
        Assert.False(prompt.YesBtn.interactable);
        prompt.OnClickNoBtn();
        Assert.Equal(new[] { 60, 50 }, new[] { m_player.bagSpace, m_player.Violet });
        Assert.Equal("UpdateVioletAmountWindow(False)", m_events.Last());
        Assert.True(prompt == null);
    }

    [Fact]
    public void ChallengeLaterClosesAndRunsTheTutorialOnce()
    {
        // The screen is closed twice, yet the tutorial begin and complete events must each be
        // logged only once.
        for (int i = 0; i < 2; i++)
        {
            RealmUI realm = OpenLoaded(1);
            realm.OnClickChallageLater();
            Assert.Equal("RealmUIClose(False, 1)", m_events.Last());
            Assert.False(realm.bossPos.gameObject.activeSelf);
            Assert.True(realm == null);
        }
        Assert.Equal(new[] { "begin=REALM", "complete=REALM" },
            FirebaseAnalytics.loggedEvents.Where(e => e.Key == "tutorial").Select(e => e.Value.Single().ToString()));
    }

    [Fact]
    public void RewardIconShowsItsInfoFromItsOwnTableWhilePressed()
    {
        RealmUI realm = OpenLoaded(0);
        // The first and second icons use different icon sets, so each info lookup comes from its
        // own table; pressing fills name and description, and releasing hides the window.
        realm.realmItemIcons[0].OnPointerDown();
        Assert.Equal("鐵劍", realm.fullInfoName.text);
        Assert.True(realm.fullInfoWindow.activeSelf);
        realm.realmItemIcons[1].OnPointerDown();
        Assert.Equal(new[] { "回復藥水", "回復少量體力。" }, new[] { realm.fullInfoName.text, realm.fullInfoDesc.text });
        realm.realmItemIcons[1].OnPointerUp();
        Assert.False(realm.fullInfoWindow.activeSelf);
    }

    [Fact]
    public void AntiCheatSetsKeysAndOnDetectionSavesCheaterAndQuits()
    {
        // Deleting the prefs file means the later check sees only what this test saved.
        File.Delete("PlayerPrefs.txt");
        SeniaACTkManager manager = SeniaACTkManager.instance;
        Assert.NotNull(ObscuredString.cryptoKey);
        // A second manager component destroys itself, so the existing instance stays the only one.
        Assert.True(new GameObject().AddComponent<SeniaACTkManager>() == null);
        bool quit = false;
        Application.quitting += () => quit = true;
        // A detection marks the player as a cheater, writes IsCheater=1 to the prefs file and
        // quits the application.
        ObscuredCheatingDetector.RaiseDetection();
        Assert.True(quit && m_player.IsCheater);
        Assert.Contains("IsCheater=1", File.ReadAllText("PlayerPrefs.txt"));
        Assert.Same(manager, SeniaACTkManager.instance);
    }

    [Fact]
    public void AnalyticsLogsEachEventWithItsParameters()
    {
        SeniaAnalyticsManager analytics = SeniaAnalyticsManager.instance;
        Assert.True(new GameObject().AddComponent<SeniaAnalyticsManager>() == null);
        // Only events logged after this index are compared, which excludes events from earlier
        // tests.
        int start = FirebaseAnalytics.loggedEvents.Count;
        SeniaAnalyticsManager.LogLevelup(12);
        SeniaAnalyticsManager.LogAdsReward("1");
        SeniaAnalyticsManager.LogClearPrologue("x");
        SeniaAnalyticsManager.LogArea("3");
        SeniaAnalyticsManager.LogMap("7");
        analytics.LogTest("t");
        // The SP5X button reports as pressed, but the first OnGUI call logs nothing; only the call
        // with isDebugBuild set logs the single sp5x event.
        GUILayout.pressedLabel = SeniaAnalyticsManager.ADS_REWARD_SP5X;
        analytics.gameObject.SendMessage("OnGUI");
        Debug.isDebugBuild = true;
        analytics.gameObject.SendMessage("OnGUI");
        Debug.isDebugBuild = false;
        Assert.Equal(new[] { "level_up(level=12)", "ads_reward(violet=1)", "clear_prologue()", "area_complete(area_id=3)", "area_complete(map_id=7)", "test_event(t=100)", "test_event(sp5x=5)" },
            FirebaseAnalytics.loggedEvents.Skip(start).Select(e => e.Key + "(" + string.Join<Parameter>(", ", e.Value) + ")"));
        // The level parameter is stored as a long, not an int.
        Assert.IsType<long>(FirebaseAnalytics.loggedEvents[start].Value[0].value);
    }
}
