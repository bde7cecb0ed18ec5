/*
 * Toggles menu sub-panels through the UIManager singleton. Each field holds the root GameObject of
 * a panel it tracks as open, or null when none is. A click whose panel is untracked first fades
 * out and clears every tracked panel, and may then open a new one. A click whose panel is tracked
 * closes the current UI and clears only that field.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
	#region Private Variables
	/// <summary>
	/// The click handlers test these fields to choose between the open branch and the close branch.
	/// </summary>
	private GameObject uiCharacter;
	private GameObject uiSkillEnhance;
	private GameObject uiEquip;
	private GameObject uiStory;
	private GameObject uiShop;
	private GameObject uiSetting;
    #endregion

    #region Unity Functions
    void Start()
    {
    }

	#endregion

	/// <summary>
	/// Calls CloseUI for every field, null ones included, then clears them all so each handler
	/// afterwards takes its open branch.
	/// </summary>
	private void CloseAllSubMenuUI()
	{
		UIManager.instance.CloseUI(uiCharacter, null, UIManager.TransferEffect.FADE);
		UIManager.instance.CloseUI(uiSkillEnhance, null, UIManager.TransferEffect.FADE);
		UIManager.instance.CloseUI(uiEquip, null, UIManager.TransferEffect.FADE);
		UIManager.instance.CloseUI(uiStory, null, UIManager.TransferEffect.FADE);
		UIManager.instance.CloseUI(uiShop, null, UIManager.TransferEffect.FADE);
		UIManager.instance.CloseUI(uiSetting, null, UIManager.TransferEffect.FADE);
		uiCharacter = uiSkillEnhance = uiEquip = uiStory = uiShop = uiSetting = null;
	}

	public void OnClickCharacter()
	{
		if (uiSkillEnhance == null)
		{
			CloseAllSubMenuUI();
			// The field is set only in the callback, so a second click before it runs takes the
			// open branch again.
			UIManager.instance.OpenUI<Transform>("UI/ui_skill_enhance", (ui) => {
				uiSkillEnhance = ui.gameObject;
			}, UIManager.TransferEffect.FADE,false);
		}
		else
		{
			// Closes whatever UIManager treats as the current UI rather than a named panel, so the
			// tracked panel must be on top.
			UIManager.instance.CloseCurrentUI(null, UIManager.TransferEffect.FADE);
			uiSkillEnhance = null;
		}
	}

	public void OnClickSkill()
	{
		if (uiSkillEnhance == null)
		{
			CloseAllSubMenuUI();
		}
		else
		{
			UIManager.instance.CloseCurrentUI(null, UIManager.TransferEffect.FADE);
			uiSkillEnhance = null;
		}
	}

	public void OnClickEquip()
	{
		if (uiEquip == null)
		{
			CloseAllSubMenuUI();
		}
		else
		{
			UIManager.instance.CloseCurrentUI(null, UIManager.TransferEffect.FADE);
			uiEquip = null;
		}
	}

	public void OnClickStory()
	{
		if (uiStory == null)
		{
			CloseAllSubMenuUI();
			UIManager.instance.OpenUI<SelectStoryMenuUI>("UI/ui_menu_select_story", (comp) =>
			{
				uiStory = comp.gameObject;
			}, UIManager.TransferEffect.FADE, false);
		}
		else
		{
			UIManager.instance.CloseCurrentUI(null, UIManager.TransferEffect.FADE);
			uiStory = null;
		}
	}

	public void OnClickShop()
	{
		if (uiShop == null)
		{
			CloseAllSubMenuUI();
		}
		else
		{
			UIManager.instance.CloseCurrentUI(null, UIManager.TransferEffect.FADE);
			uiShop = null;
		}
	}

	public void OnClickSetting()
	{
	}
}
