/*
 * Shows one player skill row. SetInfo caches the skill table entry, the player's learn record
 * (null when not learned) and the level, picks the rune to display, and fills the icons, texts,
 * lock marks and the embedded UIRuneList. Init stores callbacks from the owning list and gives the
 * rune list this item's own handlers. Those handlers check learn conditions and gem cost before
 * forwarding skill and rune indices outward. SetInfo must have run before OnLanguageChange, which
 * repeats it with the cached arguments.
 */
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISkillItem : UIListItemBase
{
    #region property
    private PlayerSkillInfo m_PlayerSkillInfo;
    private rtDataPlayerSkill m_PlayerSkillData;
    private rtDataSkill m_SelectRuneData;
    private int m_nPlayerLevel;

    /// <summary> insepctor </summary>
    public UISprite m_spritSkillIcon;
    public UISprite m_spritRuneIcon;
    public GameObject m_objRuneLock; // 룬 잠금.
    public GameObject m_objEquiped; // 스킬 착용중.
    public GameObject m_objLock; // 스킬 잠금.
    public GameObject m_objSkillBtn;
    public UILabel m_labelSkillName; // 스킬 이름.
    public UILabel m_labelSkillDescription; // 스킬 설명.
    public UILabel m_labelRuneName; // 룬 이름

    public UIRuneList m_RuneList;

    // 이벤트.
    NonStopEventListenerIntParam OnSelectEquipSkillEvent;
    NonStopEventListenerIntIntParam OnSelectRuneEvent;
    NonStopEventListeneUISkillItemParam OnRuneListClickEvent;
    NonStopEventListenerCheckGoods OnCheckGoodsEvent;
    NonStopEventListenerIntIntParam OnLearnRuneEvent;
    NonStopEventListener OnCloseRuneListEvent;
    #endregion

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Equiped");
    }

    public override void OnLanguageChange()
    {
        base.OnLanguageChange();

        // SetInfo always hides the equipped mark, so its visibility is saved here and restored
        // after the refresh.
        bool bShowEquiped = RUITools.GetActive(m_objEquiped);
        SetInfo(m_PlayerSkillData, m_PlayerSkillInfo, m_nPlayerLevel);
        RUITools.SetActive(m_objEquiped, bShowEquiped);

        m_RuneList.OnLanguageChange();
    }

    public void Init(NonStopEventListenerIntParam selectEquipSkillEvent, NonStopEventListenerIntIntParam selectRuneEvent,
        NonStopEventListeneUISkillItemParam runeListClickEvent, NonStopEventListenerIntIntParam learnRuneEvent,
        NonStopEventListener closeRuneListEvent, NonStopEventListenerCheckGoods checkGoodsEvent)
    {
        OnSelectEquipSkillEvent = selectEquipSkillEvent;
        OnSelectRuneEvent = selectRuneEvent;
        OnRuneListClickEvent = runeListClickEvent;
        OnCheckGoodsEvent = checkGoodsEvent;
        OnLearnRuneEvent = learnRuneEvent;
        OnCloseRuneListEvent = closeRuneListEvent;

        m_RuneList.Init(OnSelectRuneItem, OnLearnRuneItem);

        // The close event is assigned above, so the owner's close handler already runs during
        // Init.
        OnCloseRune();
    }

    public void SetInfo(rtDataPlayerSkill playerSkillData, PlayerSkillInfo skillInfo, int nPlayerLevel)
    {
        m_PlayerSkillData = playerSkillData;
        m_PlayerSkillInfo = skillInfo;
        // Cached so OnLanguageChange can call SetInfo again with the same arguments.
        m_nPlayerLevel = nPlayerLevel;

        // 스킬 Icon.
        RUITools.SetSprite(m_spritSkillIcon, playerSkillData.m_strIconName, false);

        // Rune Icon.
        SetSelectRuneData();

        // 스킬 착용중 Active False.
        RUITools.SetActive(m_objEquiped, false);

        // 스킬 잠금 Icon.
        RUITools.SetActive(m_objLock, m_PlayerSkillInfo == null ? true : false);

        // 이름.
        RUITools.SetLabelText(m_labelSkillName, NonStopDataManager.ToLocalize(m_PlayerSkillData.m_strName));
        
        // 설명.
        RUITools.SetLabelText(m_labelSkillDescription, TelrariaFuntion.SettingLabelStringDefaultColor(NonStopDataManager.ToLocalize(m_SelectRuneData.m_strDesc), TelrariaMath.GetColor(156f, 150f, 131f)));

        // Rune Name.
        RUITools.SetLabelText(m_labelRuneName, NonStopDataManager.ToLocalize(m_SelectRuneData.m_strName));

        // Rune Icon
        RUITools.SetSprite(m_spritRuneIcon, m_SelectRuneData.m_strIconName, false);

        // Rune 잠금 Icon.
        RUITools.SetActive(m_objRuneLock, m_PlayerSkillInfo != null ? false : true);
        
        // RuneList Info.
        m_RuneList.SetInfo(m_PlayerSkillData, m_SelectRuneData, m_PlayerSkillInfo, m_nPlayerLevel);
    }

    private void SetSelectRuneData()
    {
        List<rtData> listRune = m_PlayerSkillData.m_linkSkillRune.GetLinkList();
        if (m_PlayerSkillInfo == null)                          // 못배웠음.
        {
            // An unlearned skill shows the first linked rune, the same one OnLearnRuneItem allows
            // without learning. An empty link list makes this index fail.
            m_SelectRuneData = (rtDataSkill)listRune[0];
        }
        else
        {
            int nLength = listRune.Count;
            for (int i = 0; i < nLength; i++)
            {
                // A learned skill shows the rune whose Index equals the selected rune index. If
                // none matches, m_SelectRuneData keeps its value from an earlier call.
                if (listRune[i].Index == m_PlayerSkillInfo.GetSelectRuneSkillIndex())
                {
                    m_SelectRuneData = (rtDataSkill)listRune[i];
                    break;
                }
            } 
        }        
    }

    // 착용된 스킬.
    public void SetSkillEquiped(bool bEquiped)
    {
        RUITools.SetActive(m_objEquiped, bEquiped);
    }

    // 룬 선택시.
    private void OnSelectRuneItem(int nIndex)
    {
        // Rune selection is forwarded only for learned skills, as the parent skill index paired
        // with the rune index.
        if (m_PlayerSkillInfo != null && OnSelectRuneEvent != null)
            OnSelectRuneEvent(m_PlayerSkillInfo.GetParentSkillIndex(), nIndex);
    }

    // 룬 배우기.
    private void OnLearnRuneItem(UIListItemBase selectItem)
    {
        UIRuneItem runeItem = (UIRuneItem)selectItem;

        // Learning is refused in two cases: the skill is unlearned and the rune is not the first
        // linked one, or the skill is learned but the rune's condition index is not among its
        // learned runes. Either case shows a message naming the condition skill.
        if ((m_PlayerSkillInfo == null && m_PlayerSkillData.m_linkSkillRune[0].Index != runeItem.GetRuneData().Index) ||   // 기본 스킬이 아니고 스킬을 배우지 않았는데.
            (m_PlayerSkillInfo != null && m_PlayerSkillInfo.IsLearnRune(runeItem.GetRuneData().m_SkillLearnConditionIndex) == false))	// 스킬을 배웠는데, 배운 정보에 해당 Index가 없을때.    
        {
            rtDataSkill condtionSkill = (rtDataSkill)(NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Skill, runeItem.GetRuneData().m_SkillLearnConditionIndex));
            // strLocal is a shared builder, so it is cleared before this message is formatted.
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Skill_Rune_LearnCondition"), NonStopDataManager.ToLocalize(condtionSkill.m_strName));
            stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString());
            PopUpManager.Instance.OpenMessageBox(messageData);
        }
        else if (OnCheckGoodsEvent != null && OnCheckGoodsEvent(GOODS_TYPE.GT_GEM, runeItem.GetRuneData().m_SkillLearnCost, true) == true)   // 재화가 있을 때만. OK!!
        {
            // Reached only when the gem check returns true. The learn event receives the player
            // skill's table Index, not its parent skill index. If no check callback is set,
            // nothing happens.
            if (OnLearnRuneEvent != null)
                OnLearnRuneEvent(m_PlayerSkillData.Index, runeItem.GetRuneData().Index);
        }
    }

    // 스킬 착용 버튼.
    public void OnClickEqiupSkill()
    {
        // Only learned skills can be equipped; the sound plays only when the request is forwarded.
        if (m_PlayerSkillInfo != null && OnSelectEquipSkillEvent != null)
        {
            OnSelectEquipSkillEvent(m_PlayerSkillInfo.GetParentSkillIndex());
            UnitySingleton<AudioManager>.Instance.SoundPlay("FX_skill_Equip");
        }
    }

    // 룬 리스트 오픈버튼.
    public void OnClickRune()
    {
        // The list is shown before the owner is notified; UISkillList then closes the other rows'
        // lists and scrolls to this one.
        RUITools.SetActive(m_RuneList, true);
        if (OnRuneListClickEvent != null)
            OnRuneListClickEvent(this);
    }

    // 룬 리스트 다시 닫기.
    public void OnCloseRune()
    {
        m_RuneList.CloseRuneList();
        RUITools.SetActive(m_RuneList, false);
        if (OnCloseRuneListEvent != null)
            OnCloseRuneListEvent();
    }

    public bool IsCloseRune()
    {
        // A rune list counts as closed whenever its object is inactive.
        return (RUITools.GetActive(m_RuneList) == false);
    }

    public int GetSkillIndex()
    {
        // Returns 0 for an unlearned skill instead of its table index. A lookup by index therefore
        // matches only learned rows, unless the index sought is 0.
        if (m_PlayerSkillInfo == null)
            return 0;
        return m_PlayerSkillData.Index;
    }
}
