/*
 * Shows one reel symbol. SetInfo stores a SlotGameCombinationType and picks its sprite,
 * GetSlotItemType hands that type to the reel and the win check, and ShowSelectWin toggles the win
 * highlight.
 */
using UnityEngine;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UIMiniGameSlotItem : UIListItemBase
{
	public UISprite		m_spriteItem;
	public GameObject	m_objWin;

	// 실제 슬롯게임 아이템의 유형을 가지고 있는다.
	private SlotGameCombinationType	m_eSlotItemType;
	
	/// <summary>
	/// Types outside SGCT_1 to SGCT_6 get an empty sprite name, and every call also hides the win
	/// highlight.
	/// </summary>
	public void SetInfo(SlotGameCombinationType selectType)
	{
		m_eSlotItemType = selectType;

		string strSpriteName = string.Empty;
		if (m_eSlotItemType == SlotGameCombinationType.SGCT_1)
        {
			strSpriteName = "Icon_Dia";
		}
		else if (m_eSlotItemType == SlotGameCombinationType.SGCT_2)
        {
			strSpriteName = "Icon_Token";
		}
		else if (m_eSlotItemType == SlotGameCombinationType.SGCT_3)
        {
			strSpriteName = "Icon_Medal";
		}
		else if (m_eSlotItemType == SlotGameCombinationType.SGCT_4)
        {
			strSpriteName = "Icon_coin";
		}
		else if (m_eSlotItemType == SlotGameCombinationType.SGCT_5)	// 노멀 탄환
		{
			strSpriteName = "Item_Bullet_Img";
		}
		else if (m_eSlotItemType == SlotGameCombinationType.SGCT_6)		// 노멀 구급상자
		{
			strSpriteName = "Item_Drug_Img";
		}
		else
        {
			strSpriteName = string.Empty;
		}

		RUITools.SetSprite(m_spriteItem, strSpriteName);
		RUITools.SetActive(m_objWin, false);
	}

	public SlotGameCombinationType GetSlotItemType()
	{
		return m_eSlotItemType;
	}

	public void ShowSelectWin(bool bActive)
	{
		RUITools.SetActive(m_objWin, bActive);
	}
}
