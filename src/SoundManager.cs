/*
 * The first read of instance builds a GameObject carrying this script, and its Awake, run while it
 * is being added, creates the AudioSource used by PlaySound. The null check uses Unity's Object
 * equality, so a destroyed manager is replaced on the next read.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_instance = null;
    private AudioSource m_audioSource;

    public static SoundManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        m_audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip at that Resources path once.
    /// </summary>
    public void PlaySound(string p_path)
    {
        m_audioSource.PlayOneShot(Resources.Load<AudioClip>(p_path));
    }
}
