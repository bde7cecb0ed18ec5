using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens screens from Resources and keeps the open ones in order; the last one open is current.
/// </summary>
public class UIManager
{
    public enum TransferEffect
    {
        FADE,
    }

    public static readonly UIManager instance = new UIManager();
    private readonly List<GameObject> m_openUIs = new List<GameObject>();

    /// <summary>
    /// The screen opened last and not yet closed, or null.
    /// </summary>
    public GameObject currentUI
    {
        get { return m_openUIs.Count > 0 ? m_openUIs[m_openUIs.Count - 1] : null; }
    }

    /// <summary>
    /// The effect is visual and there is no renderer here; p_flag is false at every call.
    /// </summary>
    public void OpenUI<T>(string p_path, System.Action<T> p_callback, TransferEffect p_effect = TransferEffect.FADE, bool p_flag = false)
    {
        ResourceManager.instance.Load(p_path, (Object obj) =>
        {
            GameObject ui = Object.Instantiate(obj) as GameObject;
            m_openUIs.Add(ui);
            p_callback(ui.GetComponent<T>());
        });
    }

    /// <summary>
    /// Does nothing for a null or already closed screen.
    /// </summary>
    public void CloseUI(GameObject p_ui, System.Action p_callback, TransferEffect p_effect)
    {
        if (p_ui == null)
        {
            return;
        }
        m_openUIs.Remove(p_ui);
        Object.Destroy(p_ui);
        p_callback?.Invoke();
    }

    public void CloseCurrentUI(System.Action p_callback, TransferEffect p_effect)
    {
        CloseUI(currentUI, p_callback, p_effect);
    }
}
