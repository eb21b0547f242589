/*
 * Lists the runes linked to one player skill. SetInfo fills one pooled cell per linked rune, marks
 * each as learned or equipped, records the equipped cell as the selected index and lights one
 * arrow between each pair of neighbouring runes. It then hides unused arrows and cells.
 * SelectItemByIndex shows the rune's description, moves the pointer arrow under the cell and
 * reports the rune index only when the rune is learned. CloseRuneList hides the description and
 * resets every cell's background.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneList : UIListBase
{
	public Transform		m_tranRuneArrow	= null;
	public GameObject		m_objRuneDescription	= null;
	public UILabel			m_labelRuneDescription	= null;

    /// <summary>
    /// One arrow for each gap between cells: three runes light arrows 0 and 1.
    /// </summary>
    public GameObject[]     m_objNextRuneArrow      = null;

    NonStopEventListenerIntParam OnSelectRuneEvent;
    NonStopEventListenerUIListItemBaseParam OnLearnRuneEvent;

    public void Init(NonStopEventListenerIntParam selectRuneEvent, NonStopEventListenerUIListItemBaseParam learnRuneEvent)
    {
        OnSelectRuneEvent = selectRuneEvent;
        OnLearnRuneEvent = learnRuneEvent;

        // Init closes the list, so the description starts hidden.
        CloseRuneList();
    }

    public void SetInfo(nonstopCommon.Data.rtDataPlayerSkill playerSkillData, nonstopCommon.Data.rtDataSkill selectRuneData, PlayerSkillInfo skillInfo, int nPlayerLevel)
    {
        float fPos_X = 0f;
        float fPos_Y = 0f;

        int nIndex = 0;

        List<nonstopCommon.Data.Engine.rtData> listLinkRune = playerSkillData.m_linkSkillRune.GetLinkList();
        int nCount = listLinkRune.Count;
        
        int nNextArrowIndex = 0;

        for (int i = 0 ; i < nCount ; i++)
        {
            nonstopCommon.Data.rtDataSkill runeData = (nonstopCommon.Data.rtDataSkill)listLinkRune[i];

            // Create
            UIRuneItem uiRuneItem = null;

            uiRuneItem = (UIRuneItem)GetItem(nIndex);

            if (uiRuneItem == null)
            {
                uiRuneItem = (UIRuneItem)CreateItem(playerSkillData.Index.ToString(), ref nIndex, ref fPos_X, ref fPos_Y);
            }
            else
            {
                RUITools.SetActive(uiRuneItem, true);
                nIndex++;
            }

            // A rune counts as equipped only when skill info exists and its Index matches the
            // selected rune. Without skill info, every rune is also shown as not learned.
            bool bEquipRune = skillInfo != null && selectRuneData.Index == listLinkRune[i].Index;
            uiRuneItem.SetEvent(OnLearnRuneEvent);
            uiRuneItem.SetData(runeData, skillInfo != null ? skillInfo.IsLearnRune(runeData.Index) : false, bEquipRune);

            if (bEquipRune)
                m_nSelectItemIndex = uiRuneItem.m_Index;

            if (i > 0)
                RUITools.SetActive(m_objNextRuneArrow[nNextArrowIndex++], true);
        }

        for (int i = nNextArrowIndex; i < m_objNextRuneArrow.Length; i++)
            RUITools.SetActive(m_objNextRuneArrow[nNextArrowIndex++], false);

        // Pooled cells beyond the current rune count are hidden for later reuse.
        for (int i = nIndex; i < m_listItem.Count; i++)
            RUITools.SetActive(m_listItem[i], false);
    }

    public override UIListItemBase SelectItemByIndex (int nIndex)
    {
		// The base class handles selection; its result is cast and used without a null check.
		UIRuneItem uiRuneItem = (UIRuneItem)base.SelectItemByIndex (nIndex);
        
        RUITools.SetActive (m_objRuneDescription, true);
        RUITools.SetLabelText (m_labelRuneDescription, TelrariaFuntion.SettingLabelStringDefaultColor (NonStopDataManager.ToLocalize (uiRuneItem.GetRuneData ().m_strSimpleDesc)
            , TelrariaMath.GetColor(156f, 150f, 131f, 255f)));       // 본문 글씨 컬러 (156,150,131,255)

		Vector3 vecPos = m_tranRuneArrow.localPosition;
		// The arrow's X is -280 plus width times index: a width of 120 at index 2 gives -40.
		vecPos.x = -280 + m_nItemWidth * nIndex;
		m_tranRuneArrow.localPosition = vecPos;

        // An unlearned rune still shows its description and arrow but does not fire
        // OnSelectRuneEvent.
        if (!uiRuneItem.GetLearn())
            return uiRuneItem;

        if (OnSelectRuneEvent != null)
            OnSelectRuneEvent (uiRuneItem.GetRuneData ().Index);

        return uiRuneItem;
    }

    public void CloseRuneList()
    {
		RUITools.SetActive (m_objRuneDescription, false);

        int nCount = m_listItem.Count;

        for (int i = 0; i < nCount; i++)
        {
            UIRuneItem uiRuneItem = (UIRuneItem)m_listItem[i];
            uiRuneItem.InitEquipRune();
        }
    }
}
