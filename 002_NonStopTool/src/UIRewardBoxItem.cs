/*
 * Fills one cell of the reward box list. SetInfo looks up the item's data, shows "x" plus the
 * count, sets the icon to 84 by 84, and hides the stars and the grade background. Equipment items
 * then get a grade background and a centred row of star sprites. The stars come from a pool that
 * grows as needed, with new ones created from the UI_Star prefab.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System.Collections.Generic;
using UnityEngine;

public class UIRewardBoxItem : UIListItemBase
{
	public Transform m_tranStar;

	public int m_nDepthStar;
	public int m_nSizeStar;

	public UISprite m_spriteItemIcon;
	public UISprite m_spriteEquipItemBack;
	public UILabel m_labelCount;

	List<UISprite> m_listStar = new List<UISprite>();

	public void SetInfo(CItemBaseInfo itemInfo)
	{
		rtDataItem itemData = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemInfo.m_nDataIndex);

		RUITools.SetLabelText(m_labelCount, "x" + itemInfo.m_dCount);
		RUITools.SetSprite(m_spriteItemIcon, UIFuntion.GetSpriteAtlas(m_spriteItemIcon.atlas, itemData), itemData.m_strIconName);

		RUITools.SetActive(m_tranStar, false);
		RUITools.SetActive(m_spriteEquipItemBack, false);

		m_spriteItemIcon.width = 84;
		m_spriteItemIcon.height = 84;
		
		// 아이템의 종류에 따라서 별을 추가하거나 배경을 변경한다.
		if (nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP == itemData.m_itemType)
		{
			rtDataEquip equipData = (rtDataEquip)itemData;
			SetEquipGrade(equipData.m_Grade);
		}
	}

	protected void SetEquipGrade(nonstopCommon.CommDefine.EQUIP_GRADE eGrade)
	{
		string strBGSpriteName = UIFuntion.GetEquipGradeSpriteName(eGrade);
		// The plain grade sprite name decides whether the background shows, but the background
		// itself uses the BG sprite name.
		if (strBGSpriteName != string.Empty)
		{
			RUITools.SetActive(m_spriteEquipItemBack, true);
			RUITools.SetSprite(m_spriteEquipItemBack, UIFuntion.GetEquipGradeBGSpriteName(eGrade));
		}
		else
		{
			RUITools.SetActive(m_spriteEquipItemBack, false);
		}
		SetEquipGradeStar(eGrade);
	}

	protected void SetEquipGradeStar(nonstopCommon.CommDefine.EQUIP_GRADE eGrade)
	{
		if(m_tranStar == null)
		{
			return;
		}
		
		RUITools.SetActive(m_tranStar, true);
		// nCount is the pool size before this call, so the later loop hides only older stars
		// beyond the grade.
		int nCount = m_listStar.Count;
		for(int i = 0; i < (int)eGrade; i++)
		{
			Transform tranStar;
			// Each new star is appended at index i, because the list grows by exactly one per
			// loop, so m_listStar[i] below is that same star.
			if (nCount <= i)
			{
				GameObject objPrefab = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("UI_Star");
				tranStar = ((GameObject)Instantiate(objPrefab)).transform;
				tranStar.parent = m_tranStar;
				tranStar.localPosition = Vector3.zero;
				tranStar.localRotation = Quaternion.identity;
				tranStar.localScale = Vector3.one;

				UISprite spriteStar = tranStar.GetComponent<UISprite>();
				spriteStar.depth = m_nDepthStar;
				spriteStar.width = m_nSizeStar;
				spriteStar.height = m_nSizeStar;

				m_listStar.Add(spriteStar);
			}
			else
			{
				tranStar = m_listStar[i].transform;
			}
			
			RUITools.SetActive(tranStar, true);

			// 가운데에 대한 콤보 포지션이 별들에게 똑같이 적용 되어야 한다.
			Vector3 pos = tranStar.localPosition;
			// Every star takes its x from the same total count and size, so the row is centred as
			// a group.
			pos.x = TelrariaFuntion.GetPosForCenterSort((int)eGrade, i, m_nSizeStar);
			tranStar.localPosition = pos;

			RUITools.SetSprite(m_listStar[i], "Icon_Star_Img");
		}

		// Example: with five pooled stars and grade 2, stars 0 and 1 show and stars 2 to 4 are
		// hidden.
		for (int i = (int)eGrade; i < nCount; i++)
		{
			RUITools.SetActive(m_listStar[i], false);
		}
	}
	
	public void SetOpen()
	{
        EffectManager.AddEffectInPool("FX_UI_attendance", this.transform);
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_bosschest");
	}
}
