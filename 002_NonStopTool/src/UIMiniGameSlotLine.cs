/*
 * Drives one slot reel of six items. SetInfo gives the items types drawn at random from 1 to 6,
 * removing each drawn value from the pool, and then aligns the items. StartSlotSpin is a coroutine
 * that spins the reel, picks a random type to stop on, and eases that item onto the centre row.
 * The UpdateSlotSpin overloads move every item down and wrap any item past the bottom back above
 * the next item, which makes the strip endless. IsSpine, IsLastSpine and GetSlotArray let the slot
 * game poll the reel and read its three visible items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static nonstopCommon.CommDefine;

public class UIMiniGameSlotLine : MonoBehaviour
{
	public UIListBase	m_list;
	private UIPanel		m_panel;
	private Vector3		m_vTop;

	/// <summary>
	/// This is both the number of items on the reel and the number of symbol types; SetInfo, the
	/// wrap logic and GetSlotArray all depend on it.
	/// </summary>
	const int SlotItemCount = 6;

	private bool						m_bSpin;
	private bool						m_bLastSpin;
	private UIMiniGameSlotItem			m_selectItem;				// 선택된 아이템
	private Fader					m_fader = new Fader();

	void Start()
	{
		// Start position of the scroll content; UpdateSlotSpin measures the wrap point from it.
		m_vTop = m_list.m_ScrollViewItems.transform.localPosition;
	}

	public void SetInfo()
	{
		m_panel = m_list.m_ScrollView.panel;

		// 초기 슬롯은 지정된 아이템기중에 하나로써 초기화를 진행한다.
		float fColWidth = 0;
		float fRowHeight = 0f;

		int nNumber = 0;

		// 슬롯은 자유로운 6개의 칸이 생성된다.
		List<int> listSelectableElement = new List<int>();
		for (int i = 1; i <= SlotItemCount; ++i)
		{
			listSelectableElement.Add(i);
		}

		for (int i = 0; i < SlotItemCount; ++i)
		{
			UIMiniGameSlotItem item = m_list.GetItem(nNumber) as UIMiniGameSlotItem;
			if (item == null)
			{
				// 여기서 아이템을 생성
				item = (UIMiniGameSlotItem)m_list.CreateItem(nNumber.ToString(), ref nNumber, ref fColWidth, ref fRowHeight);
			}
			else
			{
				// Reused items skip CreateItem, so the counter is advanced here.
				++nNumber;
			}

			int iRandomIndex = TelrariaFuntion.Random(listSelectableElement.ToArray());
			item.SetInfo((SlotGameCombinationType)iRandomIndex);

			// 이미 세팅이 완료된 인덱스는 다시 사용할 수 없기때문에 목록에서 제거한다.
			listSelectableElement.Remove(iRandomIndex);
		}
		
		// A zero speed moves nothing but still runs the wrap pass.
		UpdateSlotSpin(0f); // 초기 라인별로 위치값 보정이 필요하다.
	}

	// 슬롯게임 스핀 시작
	public IEnumerator StartSlotSpin(float fSpinTime)
	{
		m_bSpin = true;
		m_bLastSpin = false;
		// Clearing the selection makes GetSlotArray return null until this spin picks its stop
		// item.
		m_selectItem = null;

		int iCount = m_list.GetItemCount();
		for (int i = 0; i < iCount; ++i)
		{
			UIMiniGameSlotItem item = (UIMiniGameSlotItem)m_list.GetItem(i);
			if (item == null)
			{
				continue;
			}

			item.ShowSelectWin(false);
		}

		// 빠르게 회전 시작
		m_fader.Start(0f, 1500f, 0.5f, TelrariaMath.EaseType.linear);
		float fTime = 0f;
		while (fTime <= fSpinTime)
		{
			fTime += Time.unscaledDeltaTime;
			m_fader.Update(Time.unscaledDeltaTime);
			UpdateSlotSpin(m_fader.GetCurValue());
			yield return null;
		}

		// 멈추기전 회전속도 가감속
		m_fader.Start(1500f, 500f, 2f, TelrariaMath.EaseType.easeInOutCubic);
		while (m_fader.IsDoing())
		{
			m_fader.Update(Time.unscaledDeltaTime);
			UpdateSlotSpin(m_fader.GetCurValue());
			yield return null;
		}

		// 마지막 멈춤
		m_bLastSpin = true;
		// Picks the stop type, then finds the item holding that type.
		int nRandom = UnityEngine.Random.Range(1, SlotItemCount + 1);
		
		iCount = m_list.GetItemCount();
		for (int i = 0; i < iCount; ++i)
		{
			UIMiniGameSlotItem item = (UIMiniGameSlotItem)m_list.GetItem(i);
			if (item == null)
			{
				continue;
			}

			if ((int)item.GetSlotItemType() == nRandom)
			{
				m_selectItem = item;
				break;
			}
		}

		// The centre row sits two item heights below the top; an item height of 50 gives -100.
		float fCenter = m_list.m_nItemHeight * -2;  // 가운데에 멈출 위치
		float fCurY = fCenter;	// 멈출 좌표.
		bool bReadyStop = false;

		// 즉시 정지하는 시간.
		while (m_selectItem != null)
		{
			Vector3 v = m_selectItem.GetLocalPosition();
			// The chosen item must first be seen above the centre and then travel at least 25
			// units below it, so the reel overshoots before it settles.
			if (!bReadyStop && v.y > fCenter)
			{
				bReadyStop = true; // 잠시 지나간 후에 멈추기 위해 true 값을 부여해준다.
			}
			else
			{
				if (bReadyStop && v.y <= fCenter - 25f)
				{
					fCurY = v.y;
					break;
				}

				// 속도 갱신만 해준다.
				UpdateSlotSpin(m_fader.GetCurValue());
			}

			yield return null;
		}

		// 복귀
		float fRemain = fCenter - fCurY;
		m_fader.Start(0f, 1f, 0.5f, TelrariaMath.EaseType.easeInOutCubic);

		Vector3 vPreMove = Vector3.zero;
		while (m_fader.IsDoing())
		{
			m_fader.Update(Time.unscaledDeltaTime);
			Vector3 vNextMove = new Vector3(0f, m_fader.GetCurValue() * fRemain, 0f);			
			Vector3 vMove = vNextMove - vPreMove;
			
			UpdateSlotSpin(vMove);

			vPreMove = vNextMove;
			yield return null;
		}

		// The slot game's Update waits for this flag to clear before it reads the reel.
		m_bSpin = false;
	}
	
	// 슬롯 스핀하기
	private void UpdateSlotSpin(float fMoveSpeed)
	{
		// Speed is in units per second: 1500 over a 1/60 s frame moves 25 units down.
		Vector3 vMove = Vector3.down * Time.unscaledDeltaTime * fMoveSpeed;

		UpdateSlotSpin(vMove);
	}

	private void UpdateSlotSpin(Vector3 vMove)
	{
		const int nSlotItemCount = SlotItemCount;
		// Items at or below six item heights under the top are wrapped.
		float fBottom = m_vTop.y - m_list.m_nItemHeight * nSlotItemCount;

		int nCount = m_list.GetItemCount();
		for (int i = 0; i < nCount; ++i)
		{
			UIListItemBase item = m_list.GetItem(i);
			if (item == null)
			{
				continue;
			}

			Vector3 vPos = item.GetLocalPosition();
			vPos = vPos + vMove;
			item.SetLocalPosition(vPos);
		}

		for (int i = 0; i < nCount; ++i)
		{
			UIListItemBase item = m_list.GetItem(i);
			if (item == null)
			{
				continue;
			}

			Vector3 v = item.GetLocalPosition();

			if (v.y <= fBottom)
			{
				// A wrapped item is placed one item height above item (i + 1) mod count, so item 5
				// goes above item 0 and the cyclic order is kept.
				int iNextIndex = (i + 1) % nCount;
				UIListItemBase nextItem = m_list.GetItem(iNextIndex);
				
				v.y = nextItem.GetLocalPosition().y + m_list.m_nItemHeight;
				item.SetLocalPosition(v);
			}
		}
	}

	public bool IsSpine()
	{
		return m_bSpin;
	}

	public bool IsLastSpine()
	{
		return m_bLastSpin;
	}

	public UIMiniGameSlotItem[] GetSlotArray()
	{
		if (m_selectItem == null)
		{
			return null;
		}

		// Neighbours come from m_Index with wraparound: a stop item with index 0 yields items 5, 0
		// and 1, which become grid rows 0, 1 and 2.
		int iIndex = m_selectItem.m_Index - 1;
		if (iIndex < 0)
		{
			iIndex = SlotItemCount - 1;
		}

		UIMiniGameSlotItem item00 = m_list.GetItem(iIndex) as UIMiniGameSlotItem;
		UIMiniGameSlotItem item01 = m_list.GetItem((m_selectItem.m_Index + 1) % SlotItemCount) as UIMiniGameSlotItem;
		
		UIMiniGameSlotItem[] arrayItem = new UIMiniGameSlotItem[] { item00, m_selectItem, item01 };

		return arrayItem;
	}

}
