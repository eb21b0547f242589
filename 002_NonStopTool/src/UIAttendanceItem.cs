/*
 * Draws one day cell of the attendance list with its row of reward icons. SetInfo sets the today
 * and claimed visuals. It then fills the day's linked items into pooled UIAttendanceRewardItem
 * children, hides spare children and centres the used ones 120 units apart. m_listRewardItem keeps
 * every child ever created, while m_listUseRewardItem holds only those shown for the current day,
 * in the same order. SetRewardedItem restores random-box picks on claimed days, and SetOpen plays
 * the claim animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAttendanceItem : UIListItemBase
{
	public Transform					m_tranRewardItemList;
	public GameObject					m_objToday;
	public UISprite						m_spriteDeActive;
	public GameObject					m_objClear;
	public Animation					m_aniClear;
	public UILabel						m_labelDAY;
	public UILabel						m_labelDAYCount;
	
	private int							m_nDay;
	private bool						m_bToday;
	private bool						m_bRewarded;
	/// <summary>
	/// Pool of created reward children, reused across SetInfo calls; index i here is the same
	/// object as index i of m_listUseRewardItem.
	/// </summary>
	private List<UIAttendanceRewardItem>m_listRewardItem = new List<UIAttendanceRewardItem>();

	private List<UIAttendanceRewardItem>m_listUseRewardItem = new List<UIAttendanceRewardItem>();
	
	public void SetInfo( nonstopCommon.Data.rtDataAttendance attendanceData , int nDay , bool bToday , bool bRewarded )
	{
		// Cleared first so the used list is rebuilt from index 0 and stays aligned with the pool.
		m_listUseRewardItem.Clear();
		m_bToday = bToday;
		m_bRewarded = bRewarded;
		m_nDay = nDay;

		RUITools.SetActive( m_objToday , m_bToday);
		// The dim overlay shows only while the day is unclaimed; its size and alpha are still set
		// for both states.
		RUITools.SetActive( m_spriteDeActive , m_bRewarded == false );
        if (m_bRewarded == false)
        {
            m_spriteDeActive.width = 110;
            m_spriteDeActive.height = 120;
			m_spriteDeActive.alpha = 0.6f;
        }
        else
        {
            m_spriteDeActive.width = 108;
            m_spriteDeActive.height = 118;
			m_spriteDeActive.alpha = 0.3f;
        }
		RUITools.SetActive( m_objClear , m_bRewarded);
		
		RUITools.SetLabelText( m_labelDAYCount , nDay );
		// Grey text only for claimed days other than today; every other day uses the gold colour.
		RUITools.SetColor( m_labelDAY , (m_bRewarded && !m_bToday) ? new Color32(93, 91, 84, 255) : new Color32(240, 205, 122, 255) ); 
		RUITools.SetColor( m_labelDAYCount , (m_bRewarded && !m_bToday) ?  new Color32(93, 91, 84, 255) : new Color32(240, 205, 122, 255));

		List<nonstopCommon.Data.Engine.rtData> linkInfo = attendanceData.linkAttendanceItems.GetLinkList();
		int attendanceItemCount = linkInfo.Count;
		
		for(int i = 0; i < attendanceItemCount; ++i)
		{	
			nonstopCommon.Data.rtDataItem itemData = (nonstopCommon.Data.rtDataItem)linkInfo[i];

			// Each call to CreateAttendanceItem appends one child, and i grows by one per pass, so
			// after the call the pool always holds index i.
			if( m_listRewardItem.Count <= i)
			{
				CreateAttendanceItem(i, attendanceItemCount);
			}

			// Assumes m_AttendanceItemCounts has an entry for each linked item, in the same order.
			m_listRewardItem[i].SetInfo( itemData , attendanceData.m_AttendanceItemCounts[i],  m_bToday , m_bRewarded );
			m_listUseRewardItem.Add(m_listRewardItem[i]);
		}
		
		// Children left over from a day with more rewards are hidden, not destroyed.
		for(int i=attendanceItemCount; i < m_listRewardItem.Count; ++i)
		{
			RUITools.SetActive( m_listRewardItem[i] , false );
		}

		for(int i = 0; i < attendanceItemCount; ++i)
		{
			// Positions come from GetPosForCenterSort with the used count, the index and a 120
			// spacing.
			m_listUseRewardItem[i].transform.localPosition = new Vector3(TelrariaFuntion.GetPosForCenterSort(attendanceItemCount, i, 120), 0, 0);
		}
	}
		
	/// <summary>
	/// Instantiates the reward prefab under m_tranRewardItemList with a reset local transform and
	/// appends its component to the pool.
	/// </summary>
	private void CreateAttendanceItem(int nIndex , int nMaxCount)
	{
		GameObject prefabObj = ResourceManager.Instance.GetUIPrefab("UI_AttendanceRewardItem");
		
		GameObject attendanceItem = (GameObject)Instantiate(prefabObj);
		attendanceItem.transform.parent = m_tranRewardItemList;
		attendanceItem.transform.localPosition = Vector3.zero;
		attendanceItem.transform.localRotation = Quaternion.identity;
		attendanceItem.transform.localScale = Vector3.one;
		
		m_listRewardItem.Add( attendanceItem.GetComponent<UIAttendanceRewardItem>() );
	}

	/// <summary>
	/// Only claimed days are handled. For each stored pick whose m_CUID equals this day, the picked
	/// item is shown on the day's random-box rewards. Boxes that already hold a pick are left as
	/// they are.
	/// </summary>
	public void SetRewardedItem( CAttendanceInfo attendanceInfo)
	{
        if (!m_bRewarded)
            return;

        CItemBaseInfo pickedItem = null;


        for (int i = attendanceInfo.m_listRewarded.Count, j = 0; j < i; ++j)
        {
            if (attendanceInfo.m_listRewarded[j].m_CUID == m_nDay)
            {
                pickedItem = attendanceInfo.m_listRewarded[j];

                for (int k = m_listUseRewardItem.Count, l = 0; l < k; ++l)
                {
                    nonstopCommon.Data.rtDataItem rewardItem = m_listUseRewardItem[l].GetRewardItemData();

                    if (rewardItem.m_itemType != nonstopCommon.CommDefine.ITEM_TYPE.IT_RANDOMBOX)
                        continue;

                    if ( m_listUseRewardItem[l].IsSetRandomBoxRewardInfo() ) //이미 아이템 정보가 들어있다면 지나간다.
                        continue;

                    // Indexes the pool with l, which is the same object as m_listUseRewardItem[l]
                    // because both lists start at 0.
                    m_listRewardItem[l].SetItemInfo(  pickedItem.m_nDataIndex);
                }
            }
        }
	}
	/// <summary>
	/// Hides the dim overlay, shows the clear mark and plays its animation.
	/// </summary>
	public void SetOpen()
	{
		RUITools.SetActive( m_spriteDeActive , false);
        RUITools.SetActive(m_objClear, true);
		m_aniClear.Play();
	}

	public List<UIAttendanceRewardItem> GetAttendanceRewardItem()
	{
		return m_listUseRewardItem;
	}

	public bool IsTodayAttendance()
	{
		return m_bToday;
	}
}
