/*
 * Wraps Firebase Analytics with fixed event and parameter names for the game's events: ad rewards,
 * prologue, chests, level-up, partners, home screen, skills, realms, areas and tutorials. Each
 * named static method picks an event name and parameter name and forwards to one of the LogEvent
 * overloads, which call FirebaseAnalytics.LogEvent directly. The static methods do not touch the
 * instance; the persistent instance matters only for the debug-build OnGUI test buttons. The
 * instance getter creates the object lazily, and Awake destroys any duplicate.
 */
using UnityEngine;

using Firebase.Analytics;

public class SeniaAnalyticsManager : MonoBehaviour
{
    private static SeniaAnalyticsManager m_instance = null;

    /// <summary>
    /// Private constants are event names used only inside this class; public ones are parameter
    /// names or values that callers pass in.
    /// </summary>
    private const string ADS_REWARD = "ads_reward";
    public const string ADS_REWARD_VIOLET = "violet";
    public const string ADS_REWARD_SP5X = "sp5x";
    public const string ADS_REWARD_SP1X = "sp1x";

    private const string CLEAR_PROLOGUE = "clear_prologue";
    private const string GET_CHEST = "get_chest";
    private const string GET_CHEST_ITEMID = "item_id";
    private const string SET_PARTNER = "set_partner";
    private const string SET_PARTNER_PARTNERID = "partner_id";
    private const string HOMETOP = "hometop";

    public const string HOMETOP_INDEXSET_ID_CHARA = "chara";
    public const string HOMETOP_INDEXSET_ID_BG = "background";

    private const string SET_SKILL = "set_skill";
    public const string SET_SKILL_ID = "skill_id";

    private const string GOD_REALM = "god_realm";
    /// <summary>
    /// The enter and clear values are shared by the god_realm and realm events.
    /// </summary>
    public const string GOD_REALM_ENTER = "enter";
    public const string GOD_REALM_CLEAR = "clear";

    private const string REALM = "realm";
    public const string REALM_TRIGGER = "trigger";
    public const string REALM_ENTER = "enter";
    public const string REALM_CLEAR = "clear";

    private const string AREA_COMPLETE = "area_complete";
    public const string AREA_COMPLETE_AREAID = "area_id";
    public const string AREA_COMPLETE_MAPID = "map_id";

    private const string TUTORIAL = "tutorial";
    public const string TUTORIAL_BEGIN = "begin";
    public const string TUTORIAL_COMPLETE = "complete";

    /// <summary>
    /// On-screen buttons, in development builds only, that log test_event once for each reward key.
    /// </summary>
    void OnGUI()
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }
        if (GUILayout.Button(ADS_REWARD_VIOLET))
        {
            FirebaseAnalytics.LogEvent("test_event", ADS_REWARD_VIOLET, ADS_REWARD_VIOLET);
        }
        if (GUILayout.Button(ADS_REWARD_SP5X))
        {
            FirebaseAnalytics.LogEvent("test_event", ADS_REWARD_SP5X, 5);
        }
        if (GUILayout.Button(ADS_REWARD_SP1X))
        {
            FirebaseAnalytics.LogEvent("test_event", ADS_REWARD_SP1X, 1);
        }
    }

    public static SeniaAnalyticsManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("SeniaAnalyticsManager").AddComponent<SeniaAnalyticsManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Keeps the first instance across scenes; a later one logs a warning and destroys itself.
    /// </summary>
    private void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Debug.LogWarning("SeniaAnalyticsManager has been instantiated.");
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        m_instance = this;
        gameObject.name = "SeniaAnalyticsManager";
    }

    public void LogTest(string parameterName)
    {
        FirebaseAnalytics.LogEvent("test_event", parameterName, 100);
    }

    /// <summary>
    /// Logs ads_reward under the violet parameter name with any string value. The int overload lets
    /// the caller pick the parameter name, e.g. sp5x with 5.
    /// </summary>
    public static void LogAdsReward(string parameterValue)
    {
        LogEvent(ADS_REWARD, ADS_REWARD_VIOLET, parameterValue);
    }
    public static void LogAdsReward(string parameterName, int parameterValue)
    {
        LogEvent(ADS_REWARD, parameterName, parameterValue);
    }

    public static void LogClearPrologue(string parameterName)
    {
        LogEvent(CLEAR_PROLOGUE);
    }

    public static void LogGetChest(string parameterValue)
    {
        LogEvent(GET_CHEST, GET_CHEST_ITEMID, parameterValue);
    }

    /// <summary>
    /// Uses Firebase's built-in level-up event and level parameter instead of a custom name.
    /// </summary>
    public static void LogLevelup(int parameterValue)
    {
        LogEvent(FirebaseAnalytics.EventLevelUp,
            new Parameter(FirebaseAnalytics.ParameterLevel, parameterValue)
        );
    }

    public static void LogSetPartner(string parameterValue)
    {
        LogEvent(SET_PARTNER, SET_PARTNER_PARTNERID, parameterValue);
    }

    public static void LogHometop(string parameterName, string parameterValue)
    {
        LogEvent(HOMETOP, parameterName, parameterValue);
    }

    public static void LogSetSkill(string parameterValue)
    {
        LogEvent(SET_SKILL, SET_SKILL_ID, parameterValue);
    }

    public static void LogGodRealm(string parameterName, string parameterValue)
    {
        LogEvent(GOD_REALM, parameterName, parameterValue);
    }

    public static void LogRealm(string parameterName, string parameterValue)
    {
        LogEvent(REALM, parameterName, parameterValue);
    }

    /// <summary>
    /// LogArea and LogMap send the same area_complete event; only the parameter name tells an area
    /// from a map.
    /// </summary>
    public static void LogArea(string parameterValue)
    {
        LogEvent(AREA_COMPLETE, AREA_COMPLETE_AREAID, parameterValue);
    }

    public static void LogMap(string parameterValue)
    {
        LogEvent(AREA_COMPLETE, AREA_COMPLETE_MAPID, parameterValue);
    }

    public static void LogTutorial(string parameterName, string parameterValue)
    {
        LogEvent(TUTORIAL, parameterName, parameterValue);
    }

    public static void LogEvent(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }
    public static void LogEvent(string name, string parameterName, int parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void LogEvent(string name, string parameterName, long parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void LogEvent(string name, string parameterName, double parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void LogEvent(string name, string parameterName, string parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    /// <summary>
    /// Sends several parameters in one event, as LogLevelup does.
    /// </summary>
    public static void LogEvent(string name, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(name, parameters);
    }

    private static void DebugLog(string name, string parameterName, object parameterValue)
    {
        Debug.LogWarningFormat("SeniaAnalyticsManager: name={0}, parameterName={1}, parameterValue={2}", name, parameterName, parameterValue);
    }

    private static void DebugLog(string name, params Parameter[] parameters)
    {
        Debug.LogWarningFormat("SeniaAnalyticsManager: name={0}, parameters={1}", name, parameters);
    }
}
