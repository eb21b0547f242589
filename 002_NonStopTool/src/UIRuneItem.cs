/*
 * Shows one rune cell. SetData stores the rune with its learned and equipped flags, shows the lock
 * when the rune is not learned, fills the icon, name and cost, and draws the background as
 * selected when the rune is equipped. SelectItem and NonSelectItem swap the background sprite, and
 * InitEquipRune restores it from the stored equipped flag. Learn clicks go out through the
 * callback set by SetEvent.
 */
using UnityEngine;

public class UIRuneItem : UIListItemBase
{
    nonstopCommon.Data.rtDataSkill m_RuneData;

    public UISprite m_spriteBG;
    public UISprite m_spriteRuneIcon;
    public UILabel m_labelRuneName;
    public UILabel m_labelRuneCost;
    public GameObject m_objSelect;
    public GameObject m_objLock;

    NonStopEventListenerUIListItemBaseParam OnLearnRuneEvent;

    bool    m_bEquip = false;
    bool    m_bLearn = false;

    public void SetEvent(NonStopEventListenerUIListItemBaseParam learnRuneEvent)
    {
        OnLearnRuneEvent = learnRuneEvent;
    }

    public override void OnLanguageChange()
    {
        base.OnLanguageChange();

        // Replays SetData with the stored values, so the name is localized again in the new
        // language.
        SetData(m_RuneData, m_bLearn, m_bEquip);
    }

    public void SetData(nonstopCommon.Data.rtDataSkill runeData, bool bLearn, bool bEquip)
    {
        m_RuneData = runeData;

        m_bLearn = bLearn;
        m_bEquip = bEquip;

        RUITools.SetActive(m_objLock, !bLearn);

        RUITools.SetSprite(m_spriteRuneIcon, runeData.m_strIconName);
        RUITools.SetLabelText(m_labelRuneName, NonStopDataManager.ToLocalize(runeData.m_strName));
        RUITools.SetLabelText(m_labelRuneCost, runeData.m_SkillLearnCost);

        // m_objSelect tracks only the equipped state; the background sprite also changes with the
        // current selection.
        RUITools.SetActive(m_objSelect, bEquip);

        SelectRune(m_bEquip);
    }

    public void SelectRune (bool bSelect)
    {
        RUITools.SetSprite (m_spriteBG, bSelect ? "Frame_Back_11" : "Frame_Back_05");
    }

    public override void SelectItem ()
    {
        base.SelectItem ();

        SelectRune (true);
    }

    public override void NonSelectItem ()
    {
        base.NonSelectItem ();

        SelectRune (false);
    }

    public void InitEquipRune()
    {
        // Puts the background back to the equipped state after a temporary selection.
        SelectRune(m_bEquip);
    }

    public void OnClickLearn()
    {
        if (OnLearnRuneEvent != null)
            OnLearnRuneEvent (this);
    }

    public nonstopCommon.Data.rtDataSkill GetRuneData()
    {
        return m_RuneData;
    }

    public bool GetLearn()
    {
        return m_bLearn;
    }
}
