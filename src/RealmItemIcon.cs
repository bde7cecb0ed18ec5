/*
 * Setup picks the icon path by data type, keeps the data and the callback, and loads the icon
 * synchronously, parenting the copy under this icon with its local position kept. Pointer down and
 * pointer up call the callback with true and false respectively, plus the data's name, description
 * and id.
 */
using UnityEngine;

/// <summary>
/// One reward of the realm screen: its icon art, and the detail window while it is pressed.
/// </summary>
public class RealmItemIcon : MonoBehaviour
{
    private GameObject m_imageObj;
    private TableData m_data;
    private System.Action<bool, string, string, int> m_callback;

    public void ClearImageObj()
    {
        Destroy(m_imageObj);
    }

    public void Setup(WeaponData p_data, System.Action<bool, string, string, int> p_callback)
    {
        Setup(RealmUI.UI_WEAPONICON_S, p_data, p_callback);
    }

    public void Setup(ItemData p_data, System.Action<bool, string, string, int> p_callback)
    {
        Setup(RealmUI.UI_ITEMICON, p_data, p_callback);
    }

    private void Setup(string p_iconPath, TableData p_data, System.Action<bool, string, string, int> p_callback)
    {
        m_data = p_data;
        m_callback = p_callback;
        ResourceManager.instance.Load(p_iconPath, (Object obj) =>
        {
            m_imageObj = Instantiate(obj) as GameObject;
            m_imageObj.transform.SetParent(transform, false);
        });
    }

    /// <summary>
    /// Setup must come first, because m_callback and m_data are null until it runs.
    /// </summary>
    public void OnPointerDown()
    {
        m_callback(true, m_data.name, m_data.desc, m_data.id);
    }

    public void OnPointerUp()
    {
        m_callback(false, m_data.name, m_data.desc, m_data.id);
    }
}
