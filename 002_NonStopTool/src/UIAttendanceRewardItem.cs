/*
 * Draws one reward icon inside a day cell. SetInfo stores the item and count, shows "x" plus the
 * count, and draws the icon at 84 units. It dims the background for claimed past days and adds
 * grade stars for equipment. SetItemInfo later swaps in another item by data index at 110 units,
 * showing grade background and stars for equipment, and sets the flag that SetRewardedItem checks
 * so a filled random box is not overwritten; SetInfo clears that flag again. Stars are pooled in
 * m_listStar and reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAttendanceRewardItem : MonoBehaviour
{
	public UISprite						m_spriteActive;
	public Transform					m_tranStar;
	public int							m_nDepthStar;
	public int							m_nSizeStar;
	public UISprite						m_spriteItemIcon;
	public UISprite						m_spriteEquipItemBack;
	public UILabel						m_labelCount;

	private nonstopCommon.Data.rtDataItem		m_rewardItemData;
	private int									m_nRewardItemCount;
	private bool								m_bToday;
	/// <summary>
	/// Set only by SetItemInfo and cleared by SetInfo.
	/// </summary>
	private bool								m_bSetRandomBoxRewardInfo = false;
	private List<UISprite>						m_listStar				= new List<UISprite>();

	public void SetInfo( nonstopCommon.Data.rtDataItem itemData , 
	                    int nCount ,
	                    bool bToday , 
	                    bool bRewarded )
	{
		m_rewardItemData = itemData;
		m_nRewardItemCount = nCount;
		m_bSetRandomBoxRewardInfo = false;
		m_bToday =bToday;
		
		RUITools.SetLabelText( m_labelCount , "x"+nCount );
		RUITools.SetSprite( m_spriteItemIcon , UIFuntion.GetSpriteAtlas( m_spriteItemIcon.atlas , itemData ) , itemData.m_strIconName , false );
		RUITools.SetActive( m_tranStar , false );
		
		// The active background is hidden on today's cell and shown on every other day.
		RUITools.SetActive( m_spriteActive , m_bToday == false );
		RUITools.SetActive( m_spriteEquipItemBack , false );

        // Claimed past days get the smaller 108 by 118, 0.3 alpha background; all other days get
        // 110 by 120 at 0.6.
        if (bRewarded == true && m_bToday ==false)
        {
            m_spriteActive.width = 108;
            m_spriteActive.height = 118;
			m_spriteActive.alpha = 0.3f;
        }
        else
        {
            m_spriteActive.width = 110;
            m_spriteActive.height = 120;
			m_spriteActive.alpha = 0.6f;
        }

		m_spriteItemIcon.width = 84;
		m_spriteItemIcon.height = 84;
		

		if( itemData.m_itemType == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
		{

			nonstopCommon.Data.rtDataEquip equipItemData = (nonstopCommon.Data.rtDataEquip)itemData;
			
			SetEquipGradeStar( equipItemData.m_Grade );
		}
	}

	/// <summary>
	/// The grade background is shown only when GetEquipGradeSpriteName returns a non-empty name,
	/// and the stars are refreshed in either case.
	/// </summary>
	protected void SetEquipGrade( nonstopCommon.CommDefine.EQUIP_GRADE eGrade )
	{
		string spriteName = UIFuntion.GetEquipGradeSpriteName( eGrade );
		
		if( spriteName != string.Empty )
		{
			RUITools.SetActive( m_spriteEquipItemBack , true );
			RUITools.SetSprite( m_spriteEquipItemBack , UIFuntion.GetEquipGradeBGSpriteName( eGrade ) , false );
		}
		else
		{
			RUITools.SetActive( m_spriteEquipItemBack , false );
		}

		SetEquipGradeStar( eGrade );
	}
	
	/// <summary>
	/// Shows one star per grade value, cast to int, centred with the star size as spacing. New
	/// stars come from the UI_Star prefab only when the pool is short; for example, grade 3 with
	/// one pooled star reuses that star and creates two. Pooled stars beyond the grade are hidden.
	/// If m_tranStar is not set, nothing is drawn.
	/// </summary>
	protected void SetEquipGradeStar( nonstopCommon.CommDefine.EQUIP_GRADE eGrade)
	{
		if( m_tranStar == null )
			return;
		
		RUITools.SetActive( m_tranStar , true );
		int iCount = m_listStar.Count;
		
		for( int i = 0; i < (int)eGrade; ++i)
		{
			Transform tempTrans;
			
			if(iCount <= i)
			{
				GameObject prefabObj = ResourceManager.Instance.GetUIPrefab("UI_Star");
				GameObject starObj = (GameObject)Instantiate(prefabObj);
				tempTrans = starObj.transform;
				tempTrans.parent = m_tranStar;
				tempTrans.localPosition = Vector3.zero;
				tempTrans.localRotation = Quaternion.identity;
				tempTrans.localScale = Vector3.one;

				UISprite sprite = starObj.GetComponent<UISprite>();
				sprite.depth = m_nDepthStar;
				sprite.width = m_nSizeStar;
				sprite.height = m_nSizeStar;
				
				m_listStar.Add(sprite);
			}
			else
			{
				tempTrans = m_listStar[i].transform;
			}

			RUITools.SetActive(tempTrans, true);
			Vector3 temPosVec = tempTrans.localPosition;
			temPosVec.x = TelrariaFuntion.GetPosForCenterSort( (int)eGrade , i , m_nSizeStar );
			tempTrans.localPosition = temPosVec;
			RUITools.SetSprite(m_listStar[i] , "Icon_Star_Img" , false);
		}
		
		// 나머지 끄기
		for( int i = (int)eGrade; i < iCount; ++i)
		{
			RUITools.SetActive( m_listStar[i] , false);
		}
	}
	public void SetOpen()
	{
		// Spawns the pooled claim effect on this icon's transform.
		EffectManager.AddEffectInPool("FX_UI_attendance", transform);
	}

	public nonstopCommon.Data.rtDataItem GetRewardItemData()
	{
		return m_rewardItemData;
	}

	public int GetRewardItemCount()
	{
		return m_nRewardItemCount;
	}

    public void SetItemInfo( int nindex )
    {
		// Looks up the item by index in the Item group and casts it to rtDataItem; equipment is
		// then cast again to rtDataEquip for its grade.
		nonstopCommon.Data.rtDataItem attendanceinfo = (nonstopCommon.Data.rtDataItem)NonStopDataManager.GetMethod().GetData(nonstopCommon.Data.Engine.rtDataEnum.GROUP.Item, nindex);
        RUITools.SetSprite(m_spriteItemIcon, UIFuntion.GetSpriteAtlas( m_spriteItemIcon.atlas , attendanceinfo), attendanceinfo.m_strIconName, false);

        m_spriteItemIcon.width = 110;
        m_spriteItemIcon.height = 110;

        if (attendanceinfo.m_itemType == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            nonstopCommon.Data.rtDataEquip attendanceInfoEquip = (nonstopCommon.Data.rtDataEquip)attendanceinfo;
			SetEquipGrade(attendanceInfoEquip.m_Grade);
            RUITools.SetActive(m_spriteEquipItemBack, true);
        }

        m_bSetRandomBoxRewardInfo = true;
    }


    public bool IsSetRandomBoxRewardInfo()
    {
        return m_bSetRandomBoxRewardInfo;
    }
}
