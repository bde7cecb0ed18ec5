/*
 * Keeps one persistent anti-cheat object for the Anti-Cheat Toolkit. On startup it gives the
 * obscured int, float and string types new random crypto keys and starts the obscured-value
 * cheating detector. When the detector fires, the player is flagged as a cheater, saved and the
 * application quits. The instance getter creates the object lazily if none exists yet, and Awake
 * destroys any duplicate.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class SeniaACTkManager : MonoBehaviour
{
    private static SeniaACTkManager m_instance = null;

    public static SeniaACTkManager instance
    {
        get
        {
            // 如果發現未建立Instance時立即自動建立
            if(m_instance == null)
            {
                m_instance = new GameObject("SeniaACTkManager").AddComponent<SeniaACTkManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The first instance wins; any later one logs an error and destroys itself.
    /// </summary>
    private void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Debug.LogError("SeniaACTkManager has been instantiated.");
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        m_instance = this;
        gameObject.name = "SeniaACTkManager";

        // 設置新的加密金鑰
        ObscuredInt.SetNewCryptoKey(Random.Range(int.MinValue, int.MaxValue));
        ObscuredFloat.SetNewCryptoKey(Random.Range(int.MinValue, int.MaxValue));
        ObscuredString.SetNewCryptoKey(Random.Range(int.MinValue, int.MaxValue).ToString());

        // autoDispose and keepAlive are set on the detector started here.
        ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
        ObscuredCheatingDetector.Instance.autoDispose = true;
        ObscuredCheatingDetector.Instance.keepAlive = true;
    }

    /// <summary>
    /// Saves the cheater flag before quitting, so the flag is stored in PlayerPrefs.
    /// </summary>
    private void OnObscuredTypeCheatingDetected()
    {
        SeniaPlayerData.instance.IsCheater = true;
        SeniaPlayerData.SaveToPlayerPrefs(true);
        Application.Quit();
    }
}
