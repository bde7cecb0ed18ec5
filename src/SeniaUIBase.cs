using UnityEngine;

/// <summary>
/// Base of the game's screens.
/// </summary>
public class SeniaUIBase : MonoBehaviour
{
    public const string SOUNDFX_BTN_SOUND_CLICK = "Sound/btn_click";

    public void OnClickCloseBtn()
    {
        UIManager.instance.CloseUI(gameObject, null, UIManager.TransferEffect.FADE);
    }
}
