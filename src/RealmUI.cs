/*
 * Shows one realm from a list at a time: its name, boss, sp, star rating, boss sprite, three
 * rewards and a countdown until it disappears, with arrows to cycle through the list. Setup stores
 * the list and index and restarts the StartSetUIInfo coroutine, which fills the texts, loads the
 * boss prefab asynchronously, fills the reward icons, then ticks the countdown each second until
 * expiry closes the window. In FIND state the boss and icons start hidden and the find animation
 * plays; OnBossImgActive, OnRewardActiveFade and OnAnimationEnd are the public handlers that show
 * them again. LoadAmount counts filled rewards and gates the arrow buttons. Both challenge buttons
 * report the choice and index through the RealmUIClose event; challenge now first requires free
 * bag space and otherwise offers to buy more.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MovementEffects;

public class RealmUI : SeniaUIBase
{
    /// <summary>
    /// FIND hides the boss and rewards and plays the find animation; DEFAULT shows them at once and
    /// goes straight to the arrow animation.
    /// </summary>
    public enum AnimatorState
    {
        FIND,
        DEFAULT,
    }
    private const string L10N_UI_BAG_SPACE_ADD_MSG1 = "UI_BAG_SPACE_ADD_MSG1";
    private const string L10N_UI_BAG_SPACE_ADD_MSG2 = "UI_BAG_SPACE_ADD_MSG2";
    public const string UI_WEAPONICON_S = "WeaponIcon_S/ui_weaponicon_S2";
    public const string UI_ITEMICON = "ItemIcon/ui_itemicon";
    private const string UI_BATTLE = "Battle/";
    private const int REWARD_MAX = 3;
    public Text realmName;
    public Text bossName;
    public Text spAmount;
    public Text textDisappear;
    public SpriteRenderer bossCopyBg;
    public SpriteRenderer aura;
    public GameObject[] stars = new GameObject[5];
    public GameObject[] arrows = new GameObject[2];
    public Sprite[] auras = new Sprite[5];
    public Transform bossPos;
    private AnimatorState m_state = AnimatorState.DEFAULT;
    /// <summary>
    /// One icon per reward slot; StartSetUIInfo fills exactly REWARD_MAX of them.
    /// </summary>
    public RealmItemIcon[] realmItemIcons = new RealmItemIcon[REWARD_MAX];
    public RealmRandomDot[] dots = new RealmRandomDot[10];
    private List<RealmData> m_realmDataList;
    private int m_nowIdx;
    private GameObject bossPrefab;
    public Animator animator;
    public GameObject fullInfoWindow;
    public RectTransform fullInfoBg;
    public Text fullInfoName;
    public Text fullInfoDesc;
    /// <summary>
    /// Number of reward icons filled for the current realm. Setup resets it to 0 and the coroutine
    /// raises it to REWARD_MAX, so the arrows do nothing while a realm is still loading.
    /// </summary>
    private int LoadAmount = 0;
    private static readonly int HASH_FIND = Animator.StringToHash("anim_ui_realm_find");
    private static readonly int HASH_ARROW = Animator.StringToHash("anim_ui_realm_arrow");
    protected static readonly int HASH_IDLE = Animator.StringToHash("idle");
    private CoroutineHandle coroutineStartSetUIInfo;
    /// <summary>
    /// Unix time at which the shown realm disappears, read per index from ListRealmRemainTime.
    /// </summary>
    private long currentUnixTime;

    /// <summary>
    /// Formats the seconds left before the given expiry as hours, minutes and seconds, e.g. 3725
    /// seconds left gives h=1, m=62-60=2, s=5, so "01:02:05" followed by the suffix. It returns an
    /// empty string once the time has passed, which the countdown loop treats as the expiry signal.
    /// </summary>
    private string GetLeaveTime(long currentUnixTime)
    {
        long diff = currentUnixTime - SeniaPlayerData.GetUnixTimeNow;
        if (diff > 0)
        {
            int h = (int)(diff / 3600);
            int m = (int)(diff / 60) - (h*60);
            int s = (int)(diff % 60);
            return string.Format("{0:00}:{1:00}:{2:00}後消失", h, m, s);
        } else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// p_nowIdx must be valid both for the list and for ListRealmRemainTime. The arrows are only
    /// ever hidden here, when the list has one realm or fewer.
    /// </summary>
    public void Setup(List<RealmData> p_realmDataList, int p_nowIdx, AnimatorState p_state = AnimatorState.FIND)
    {
        m_realmDataList = p_realmDataList;
        m_nowIdx = p_nowIdx;
        m_state = p_state;
        LoadAmount = 0;
        currentUnixTime = SeniaPlayerData.instance.ListRealmRemainTime[p_nowIdx];
        // Stops the previous realm's coroutine so only one countdown runs and a stale load cannot
        // overwrite the new realm.
        Timing.KillCoroutines(coroutineStartSetUIInfo);
        if(p_realmDataList.Count <= 1)
        {
            for (int idx = 0; idx< arrows.Length; idx++)
            {
                arrows[idx].SetActive(false);
            }
        }
        coroutineStartSetUIInfo = Timing.RunCoroutine(StartSetUIInfo(m_realmDataList[m_nowIdx]));
  
    }

    /// <summary>
    /// Realm star must be 1 to 5 because it indexes the five auras. Stars with index up to star-1
    /// are shown, so 3 stars lights stars 0, 1 and 2.
    /// </summary>
    private IEnumerator<float> StartSetUIInfo(RealmData currentRealmData)
    {
        realmName.text = currentRealmData.realmName;
        bossName.text = currentRealmData.bossName;
        spAmount.text = currentRealmData.sp.ToString();
        aura.sprite = auras[currentRealmData.star-1];
        for (int idx = 0; idx < stars.Length; idx++)
        {
            stars[idx].SetActive(currentRealmData.star-1 >= idx);
        }
        // Removes the previous realm's boss before the new one is loaded.
        if(null != bossPrefab)
        {
            Destroy(bossPrefab);
        }
        for(int i= 0; i<realmItemIcons.Length; i++)
        {
            realmItemIcons[i].ClearImageObj();
        }
        // The boss is loaded asynchronously, so the callback may run after the reward loop below;
        // the rest of the coroutine does not wait for it.
        ResourceManager.instance.Load(UI_BATTLE + currentRealmData.bossPrefab, (Object obj) => {

            Vector3 bossPosOffset = Vector3.zero;
            // This local shadows the field; the field is set only at the end of the callback.
            GameObject bossPrefab = Instantiate(obj) as GameObject;

            bossPrefab.transform.SetParent(bossPos, false);
            SeniaUtility.SetAllGameObjectLayer(bossPrefab, bossPos.gameObject.layer);
            BattleBossBase bossPrefabBase = bossPrefab.GetComponent<BattleBossBase>();
            // The offset is read first and the battle component is then removed, so the boss is
            // only a display copy here.
            if (null != bossPrefabBase)
            {
                bossPosOffset = bossPrefabBase.realmUiOffset;
                Destroy(bossPrefabBase);
            }
            SpriteRenderer bossSpriteRender = bossPrefab.GetComponent<SpriteRenderer>();
            bossSpriteRender.sortingOrder = 2;

            // Moves bossPos by the negative of the sprite's own local offset, plus the per-boss
            // offset, so the sprite lands at a consistent spot. bossCopyBg copies the sprite, flip
            // and scale at that offset.
            bossPos.localPosition = new Vector3(-bossSpriteRender.transform.localPosition.x, -bossSpriteRender.transform.localPosition.y, 0) + bossPosOffset;
            bossCopyBg.transform.localPosition = new Vector3(bossSpriteRender.transform.localPosition.x, bossSpriteRender.transform.localPosition.y, 0);

            bossCopyBg.sprite = bossSpriteRender.sprite;
            bossCopyBg.flipX = bossSpriteRender.flipX;
            bossCopyBg.transform.localScale = bossSpriteRender.transform.localScale;
            this.bossPrefab = bossPrefab;
            // In FIND the boss stays hidden until OnBossImgActive; otherwise the boss is shown and
            // the arrow animation starts at once.
            if (m_state == AnimatorState.FIND)
            {
                bossPrefab.SetActive(false);
                animator.Play(HASH_FIND);
            }
            else
            {
                OnBossImgActive();
                OnAnimationEnd();
            }
        });

        Dictionary<int, WeaponData> weaponTable = TableManager.instance.GetLoadedTable<WeaponTable>("weapon").dicTableData;
        // Short waits between table reads spread the work over several frames.
        yield return Timing.WaitForSeconds(0.1f);

        Dictionary<int, ItemData> itemTable = TableManager.instance.GetLoadedTable<ItemTable>("item").dicTableData;
        yield return Timing.WaitForSeconds(0.1f);

        // types and ids need at least REWARD_MAX entries. An id missing from its table throws on
        // the dictionary lookup, and LoadAmount then never reaches REWARD_MAX, so the arrows stay
        // locked.
        for (int i = 0; i < REWARD_MAX; i++)
        {
            if (currentRealmData.types[i] == DropgroupType.weapon)
            {
                WeaponData tempWeaponData = weaponTable[currentRealmData.ids[i]];
                realmItemIcons[i].Setup(tempWeaponData, OnActiveSkillInfoWindow);

                if (m_state == AnimatorState.FIND)
                {
                    realmItemIcons[i].gameObject.SetActive(false);
                }
                LoadAmount++;
            }
            else
            {
                ItemData tempItemData = itemTable[currentRealmData.ids[i]];
                realmItemIcons[i].Setup(tempItemData, OnActiveSkillInfoWindow);

                if (m_state == AnimatorState.FIND)
                {
                    realmItemIcons[i].gameObject.SetActive(false);
                }
                LoadAmount++;

            }

        }
        // Updates the countdown once per second. On expiry it raises the time-over event, reports
        // a close without a challenge for this index, hides the boss and closes the window.
        while (true)
        {
            textDisappear.text = GetLeaveTime(currentUnixTime);
            if (textDisappear.text == string.Empty)
            {
                EventManager.instance.SendEvent(EventManager.EventID.RealmClearTimeOver);
                EventManager.instance.SendEvent(EventManager.EventID.RealmUIClose, false, m_nowIdx);
                bossPos.gameObject.SetActive(false);
                OnClickCloseBtn();
                yield break;
            }
            yield return Timing.WaitForSeconds(1.0f);
        }
    }
    /// <summary>
    /// Steps back with wrap-around: from index 0 it goes to the last realm. It redraws in DEFAULT,
    /// so the find animation is not replayed.
    /// </summary>
    public void OnClickLeftArrow()
    {
        if (LoadAmount != REWARD_MAX)
        {
            return;
        }
        if (m_nowIdx < 1)
        {
            m_nowIdx = m_realmDataList.Count - 1;
        }
        else
        {
            m_nowIdx--;
        }
        Setup(m_realmDataList, m_nowIdx, AnimatorState.DEFAULT);
    }
    /// <summary>
    /// Steps forward with wrap-around: from the last index it goes back to 0.
    /// </summary>
    public void OnClickRightArrow()
    {
        if (LoadAmount != REWARD_MAX)
        {
            return;
        }
        if (m_nowIdx + 1 >= m_realmDataList.Count)
        {
            m_nowIdx = 0;
        }
        else
        {
            m_nowIdx++;
        }
        Setup(m_realmDataList, m_nowIdx, AnimatorState.DEFAULT);
    }

    /// <summary>
    /// When the bag needs space, only the purchase dialog opens and this window stays open. The
    /// player must press again after buying.
    /// </summary>
    public void OnClickChallengeNow()
    {
        SoundManager.instance.PlaySound(SOUNDFX_BTN_SOUND_CLICK);
        if (SeniaPlayerData.instance.IsNeedAddBagSpace())
        {
            OnAddSpace();
            return;
        }

        Timing.KillCoroutines(coroutineStartSetUIInfo);
        EventManager.instance.SendEvent(EventManager.EventID.RealmUIClose, true, m_nowIdx);
        OnClickCloseBtn();
    }

    /// <summary>
    /// Reports a close without a challenge, hides the boss, then starts the realm tutorial
    /// coroutine before closing.
    /// </summary>
    public void OnClickChallageLater()
    {
        SoundManager.instance.PlaySound(SOUNDFX_BTN_SOUND_CLICK);
        Timing.KillCoroutines(coroutineStartSetUIInfo);
        EventManager.instance.SendEvent(EventManager.EventID.RealmUIClose, false, m_nowIdx);
        bossPos.gameObject.SetActive(false);
        Timing.RunCoroutine(TutorialManager.instance.StartTutorial(TutorialManager.TUTORIAL_STATE.REALM));
        OnClickCloseBtn();
    }

    /// <summary>
    /// Spreads the ten dots evenly on a circle of radius r, 36 degrees apart. Dot 1 goes to about
    /// (202.25, 146.95).
    /// </summary>
    public void OnDotAnimationStart()
    {
        for(int i=0; i< dots.Length; i++)
        {
            dots[i].OnMove(r * Mathf.Cos(i*angle), r * Mathf.Sin(i * angle));
        }
    }

    private const float r = 250f;
    /// <summary>
    /// 36 degrees in radians, for the ten dots.
    /// </summary>
    private const float angle = 360f / 10 * Mathf.Deg2Rad;

    /// <summary>
    /// Needs bossPrefab to be set already, which happens only inside the load callback.
    /// </summary>
    public void OnBossImgActive()
    {
        bossPrefab.SetActive(true);
        Animator bossAnimator = bossPrefab.GetComponent<Animator>();
        bossAnimator.Play(HASH_IDLE);
        bossPrefab.SetActive(true);
    }

    public void OnAnimationEnd()
    {
        animator.Play(HASH_ARROW);
        
    }

    /// <summary>
    /// Shows every reward icon again, undoing the hiding done in FIND state.
    /// </summary>
    public void OnRewardActiveFade()
    {
        for (int i = 0; i < realmItemIcons.Length; i++)
        {
            RealmItemIcon realmItemIcon = realmItemIcons[i];
            realmItemIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Callback given to each reward icon: it shows the name and description in the info window, or
    /// hides the window.
    /// </summary>
    public void OnActiveSkillInfoWindow(bool active, string name, string desc, int idx)
    {
        if (active)
        {
            fullInfoName.text = name;
            fullInfoDesc.text = desc;
            fullInfoWindow.SetActive(true);
        }
        else
        {
            fullInfoWindow.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the bag-space purchase dialog with the price bagSpaceCost.y. The yes button is
    /// disabled when Violet is below that price. Cancel, like confirm, sends
    /// UpdateVioletAmountWindow with false.
    /// </summary>
    private void OnAddSpace()
    {
        UIManager.instance.OpenUI<CommonCostInfoUI>("UI/ui_commonCostInfo", (CommonCostInfoUI ui) =>
        {
            EventManager.instance.SendEvent(EventManager.EventID.UpdateVioletAmountWindow, true);
            ui.Setup(string.Format(LocalizationManager.instance.GetString(L10N_UI_BAG_SPACE_ADD_MSG1, true), SeniaDefineScriptableObject.instance.bagSpaceCost.y), null,
                AddSpaceBtnOkCb,
                () => {
                    Debug.Log("OnClickBtnCancel: cancel");
                    EventManager.instance.SendEvent(EventManager.EventID.UpdateVioletAmountWindow, false);
                }
            );
            if (SeniaPlayerData.instance.Violet < (int)SeniaDefineScriptableObject.instance.bagSpaceCost.y)
            {
                ui.YesBtn.interactable = false;
            }
        });
    }
    /// <summary>
    /// Adds bagSpaceCost.x slots and takes bagSpaceCost.y Violet, then shows the old and new sizes;
    /// with 50 slots and x=10 the dialog reports 50 and 60.
    /// </summary>
    private void AddSpaceBtnOkCb()
    {
        int spaceOld = SeniaPlayerData.instance.bagSpace;
        SeniaPlayerData.instance.bagSpace += (int)SeniaDefineScriptableObject.instance.bagSpaceCost.x;
        SeniaPlayerData.instance.Violet -= (int)SeniaDefineScriptableObject.instance.bagSpaceCost.y;
        UIManager.instance.OpenUI<CommonInfoUI>("UI/ui_commonInfo", (CommonInfoUI ui) =>
        {
            ui.Setup(string.Format(LocalizationManager.instance.GetString(L10N_UI_BAG_SPACE_ADD_MSG2, true), spaceOld, SeniaPlayerData.instance.bagSpace));
        });
        EventManager.instance.SendEvent(EventManager.EventID.UpdateVioletAmountWindow, false);
    }
}
