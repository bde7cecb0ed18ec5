/*
 * Each button runs its stored callback, if there is one, and only then closes the box through
 * UIManager. A box that the callback opens is therefore left as the current screen once this one
 * is removed.
 */
using UnityEngine.UI;

/// <summary>
/// Message box: Yes and No call their callback, then close it.
/// </summary>
public class CommonInfoUI : SeniaUIBase
{
    public delegate void CommonUICallback();

    public Text title;
    public Text message;
    public Button YesBtn;
    private CommonUICallback m_yesCallback;
    private CommonUICallback m_noCallback;

    /// <summary>
    /// A null callback leaves that button only closing the box.
    /// </summary>
    public void Setup(string p_message, string p_title = null, CommonUICallback p_yesCallback = null, CommonUICallback p_noCallback = null)
    {
        message.text = p_message;
        title.text = p_title;
        m_yesCallback = p_yesCallback;
        m_noCallback = p_noCallback;
    }

    public void OnClickYesBtn()
    {
        m_yesCallback?.Invoke();
        OnClickCloseBtn();
    }

    public void OnClickNoBtn()
    {
        m_noCallback?.Invoke();
        OnClickCloseBtn();
    }
}
