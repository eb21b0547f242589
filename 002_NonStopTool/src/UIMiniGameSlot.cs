/*
 * Runs a three-reel slot mini game. Init builds the reels once and resets the line count.
 * OnStartSlotGame spins each reel as a coroutine, and Update polls the reels until all have
 * stopped. It then copies each reel's three visible items into the m_arraySlot grid, and
 * RewardCombinationSlotItem matches each active pay line against the SlotGame table, collecting
 * winnings in m_listRewardItem. StartSlotGameReward and StartGetReward then show one reward popup
 * at a time and hand each reward to the reward event until the list is empty. m_eGamePhase gates
 * this flow, and the bet and line buttons stay disabled from spin start until the round ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;


public class UIMiniGameSlot : UIMiniGameBase
{
	/// <summary>
	/// Phases advance START, CHECK_SLOT, REWARD and then return to NONE; IsGamePlaying relies on
	/// this declaration order.
	/// </summary>
	private enum SlotGamePhase
	{
		SGP_NONE,
		SGP_START,				// 슬롯게임 시작
		SGP_CHECK_SLOT,			// 슬롯게임 멈추고 체크
		SGP_REWARD,				// 슬롯게임 리워드
		SGP_END,				// 슬롯게임 끝
	}

	/// <summary>
	/// One merged reward: the item to grant and its total amount summed over all winning lines.
	/// </summary>
	struct stRewardSlot
	{
		public rtDataItem	itemData;
		public double		dItemCount;
	}

	public GameObject		m_objSlotLinePrefabs;
	public Transform		m_tranSlotLineList;
	public GameObject		m_objWinEffect;
	public UIButtonEffect	m_btnEffectLinePlus;
	public UIButtonEffect	m_btnEffectLineMinus;
	public UILabel			m_labelLine;
	public UICountAnimation	m_CountWinGold;

	public UISprite[]		m_spriteLineNos;
	public UISprite[]		m_spriteLines;

	private List<UIMiniGameSlotLine>	m_listSlotLine = new List<UIMiniGameSlotLine>();
	/// <summary>
	/// Indexed [reel, row], where row 1 is the item the reel stopped on and rows 0 and 2 are its
	/// neighbours from GetSlotArray.
	/// </summary>
	private SlotCombination[,]			m_arraySlot;						// 늘어난 라인별 슬롯조합
	/// <summary>
	/// Holds references into m_arraySlot, not copies, so a highlight made through it lights the
	/// grid's own items.
	/// </summary>
	private SlotCombination[]			m_arraycheckCombinationSlot;		// 당첨 판정용 슬롯조합
	private List<rtDataSlotGame>		m_listTempCombinationData = new List<rtDataSlotGame>();
	private List<stRewardSlot>			m_listRewardItem = new List<stRewardSlot>();
	/// <summary>
	/// Indices of the pay lines that won this spin; they also index m_spriteLineNos and
	/// m_spriteLines.
	/// </summary>
	private List<int>					m_nWinLineIndex = new List<int>();
	private int							m_nMaxSlotLineCount = 3;		// 가로 칸 ( 3개 )
	/// <summary>
	/// Ranges from 1 to m_nMaxLineCount, and each added line multiplies the payment.
	/// </summary>
	private int							m_nLineCount = 1;				// 현재 선택된 라인의 카운트
	/// <summary>
	/// m_spriteLineNos and m_spriteLines need at least this many entries, because UpdateLine
	/// indexes them up to this count.
	/// </summary>
	private int							m_nMaxLineCount = 5;			// 세로 칸의 총 갯수 ( 5개 )

	private SlotGamePhase				m_eGamePhase;

	/// <summary>
	/// Pairs a symbol type with the UI item showing it; Init clears both, so a reel with no stop
	/// item contributes SGCT_None.
	/// </summary>
	private class SlotCombination
	{
		public SlotGameCombinationType	m_eSlotType;
		public UIMiniGameSlotItem		m_UISlotItem;

		public SlotCombination() { }

		public void Init()
		{
			m_eSlotType = SlotGameCombinationType.SGCT_None;
			m_UISlotItem = null;
		}

		public void SetSlotItem(UIMiniGameSlotItem slotItem)
		{
			m_eSlotType = slotItem.GetSlotItemType();
			m_UISlotItem = slotItem;
		}
	}

	public override MiniGameType GetMiniGameType()
	{
		return MiniGameType.MGT_Slot;
	}

	protected override void Awake()
	{
		base.Awake();

		// The grid is reels by three visible rows.
		m_arraySlot = new SlotCombination[m_nMaxSlotLineCount, 3];
		for (int i = 0; i < m_nMaxSlotLineCount; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				m_arraySlot[i, j] = new SlotCombination();
			}
		}

		m_arraycheckCombinationSlot = new SlotCombination[m_nMaxSlotLineCount];

		RUITools.SetActive(m_objWinEffect, false);
	}

	private void CreateSlotLine(float fX)
	{
		// Each reel is a prefab instance under m_tranSlotLineList with identity rotation and unit
		// scale, so the offset fX alone places it.
		GameObject goSlotLine = GameObject.Instantiate(m_objSlotLinePrefabs) as GameObject;
		goSlotLine.transform.parent = m_tranSlotLineList;
		goSlotLine.transform.localPosition = new Vector3(fX, 0f, 0f);
		goSlotLine.transform.localRotation = Quaternion.identity;
		goSlotLine.transform.localScale = Vector3.one;
		
		m_listSlotLine.Add(goSlotLine.GetComponent<UIMiniGameSlotLine>());
	}

	public override void Init(rtDataMiniGame miniGameData, Camera setCamera, NonStopEventListenerMiniGameDataIntParam miniGameStart,
		NonStopEventListeneItemDataDoubleParam miniGameReward)
	{
		base.Init(miniGameData, setCamera, miniGameStart, miniGameReward);

		// Reels are created only on the first Init; later calls reuse them and only re-randomize
		// their symbols.
		if (m_listSlotLine.Count == 0)
		{
			for (int i = 0; i < m_nMaxSlotLineCount; ++i)
			{
				CreateSlotLine(TelrariaFuntion.GetPosForCenterSort(m_nMaxSlotLineCount, i, 94f));
			}
		}

		int nCount = m_listSlotLine.Count;
		for (int i = 0; i < nCount; ++i)
		{
			m_listSlotLine[i].SetInfo();
		}

		// Each new session starts with one pay line.
		m_nLineCount = 1;
		UpdateBatting();
		UpdateLine();
		SetButtonEnable(true);

		RUITools.SetActive(m_objWinEffect, false);
	}

	public void OnStartSlotGame()
	{
		// A second call while the reels spin is ignored.
		if (m_eGamePhase == SlotGamePhase.SGP_START)
		{
			return;
		}

		// Clears the previous spin's rewards, win lines and win counter, and UpdateLine dims the
		// line sprites back to their inactive alpha.
		m_listRewardItem.Clear();
		m_nWinLineIndex.Clear();
		m_CountWinGold.SetInfo(0d);
		UpdateLine();
		RUITools.SetActive(m_objWinEffect, false);

		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_slot_spin_start");

		int nCount = m_listSlotLine.Count;
		for (int i = 0; i < nCount; ++i)
		{
			// Reel i spins for 3 + 2i seconds before slowing (3, 5 and 7 s for three reels), so
			// the reels come to rest one after another in list order.
			StartCoroutine(m_listSlotLine[i].StartSlotSpin(3f + i * 2f));
		}

		m_eGamePhase = SlotGamePhase.SGP_START;

		// The buttons stay locked until StartSlotGameReward or StartGetReward ends the round.
		SetButtonEnable(false);
	}

	void Update()
	{
		if (m_eGamePhase != SlotGamePhase.SGP_START)
		{
			return;
		}

		// isSpin is true while any reel still moves; isLastSpin is true only when every reel has
		// reached its final stopping stage.
		bool isSpin = false;
		bool isLastSpin = true;

		int nCount = m_listSlotLine.Count;
		for (int i = 0; i < nCount; ++i)
		{
			isSpin |= m_listSlotLine[i].IsSpine();
			isLastSpin &= m_listSlotLine[i].IsLastSpine();
		}

		if (m_eGamePhase == SlotGamePhase.SGP_START)
		{
			if (isSpin)
			{
				// Starts the looping spin sound after the start sound ends, and only before the
				// final stopping stage.
				if (!isLastSpin &&
                    (!UnitySingleton<AudioManager>.Instance.IsSoundPlaying("FX_slot_spin_start")) &&
					(!UnitySingleton<AudioManager>.Instance.IsSoundPlaying("FX_slot_spin_loop")))
				{
					UnitySingleton<AudioManager>.Instance.SoundPlay("FX_slot_spin_loop", false, true);
				}

				// Once all reels are in the final stage, the loop sound is swapped for its end
				// sound.
				if (isLastSpin)
				{
					UnitySingleton<AudioManager>.Instance.SoundStop("FX_slot_spin_loop");
					UnitySingleton<AudioManager>.Instance.SoundPlay("FX_slot_spin_loop_end");
				}

				// 돌고 있는 동안은 처리하지 않는다.
			}
			else
			{
				// Setting the phase first makes later frames return at the top, so the check runs
				// once per spin.
				m_eGamePhase = SlotGamePhase.SGP_CHECK_SLOT;

				nCount = m_listSlotLine.Count;
				for (int i = 0; i < nCount; ++i)
				{
					// 칸 초기화
					for (int j = 0; j < 2; ++j)
					{
						m_arraySlot[i, j].Init();
					}

					// Items come back as previous, stopped and next; null means the reel picked no
					// stop item.
					UIMiniGameSlotItem[] arrayItem = m_listSlotLine[i].GetSlotArray();

					if (arrayItem == null)
					{
						continue;       // 아직 멈추지 않은듯?
					}

					for (int j = 0; j < arrayItem.Length; ++j)
					{
						m_arraySlot[i, j].SetSlotItem(arrayItem[j]);
					}
				}

				RewardCombinationSlotItem();
			}
		}
	}

	private void UpdateLine()
	{
		GlobalFuntion.strLocal.Clear();
		// The localized format receives the line count as its argument.
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Line"), m_nLineCount);
		RUITools.SetLabelText(m_labelLine, GlobalFuntion.strLocal);

		RUITools.SetLabelText(m_labelPaymentCount, TelrariaFuntion.PositionalNumber(GetPaymentCount()));

		for (int i = 0; i < m_nMaxLineCount; ++i)
		{
			// Lines in play are shown at 0.4 alpha and the rest are hidden; StartSlotGameReward
			// later raises winning lines to full alpha.
			RUITools.SetActive(m_spriteLineNos[i], m_nLineCount > i);
			RUITools.SetAlpha(m_spriteLineNos[i], (m_nLineCount > i ? 0.4f : 1f));

			RUITools.SetActive(m_spriteLines[i], m_nLineCount > i);
			RUITools.SetAlpha(m_spriteLines[i], (m_nLineCount > i ? 0.4f : 1f));
		}
	}

	// 조합 체크
	private void RewardCombinationSlotItem()
	{
		// Only the first m_nLineCount pay lines are checked, in the fixed order centre, top,
		// bottom, then the two diagonals.
		for (int i = 0; i < m_nLineCount; ++i)
		{
			// 라인별로 체크용 칸이 다르다.
			if (i == 0)	// 중앙 라인
			{
				m_arraycheckCombinationSlot[0] = m_arraySlot[0, 1];
				m_arraycheckCombinationSlot[1] = m_arraySlot[1, 1];
				m_arraycheckCombinationSlot[2] = m_arraySlot[2, 1];
			}
			else if (i == 1)	// 상단 라인
			{
				m_arraycheckCombinationSlot[0] = m_arraySlot[0, 0];
				m_arraycheckCombinationSlot[1] = m_arraySlot[1, 0];
				m_arraycheckCombinationSlot[2] = m_arraySlot[2, 0];
			}
			else if (i == 2)	// 하단 라인
			{
				m_arraycheckCombinationSlot[0] = m_arraySlot[0, 2];
				m_arraycheckCombinationSlot[1] = m_arraySlot[1, 2];
				m_arraycheckCombinationSlot[2] = m_arraySlot[2, 2];
			}
			else if (i == 3)	// ↘사선 라인
			{
				m_arraycheckCombinationSlot[0] = m_arraySlot[0, 0];
				m_arraycheckCombinationSlot[1] = m_arraySlot[1, 1];
				m_arraycheckCombinationSlot[2] = m_arraySlot[2, 2];
			}
			else if (i == 4)	// ↗사선 라인
			{
				m_arraycheckCombinationSlot[0] = m_arraySlot[0, 2];
				m_arraycheckCombinationSlot[1] = m_arraySlot[1, 1];
				m_arraycheckCombinationSlot[2] = m_arraySlot[2, 0];
			}

			m_listTempCombinationData.Clear();

			for (int j = 0; j < m_arraycheckCombinationSlot.Length; ++j)
			{
				// For the first cell, the candidate list is filled with every table entry whose
				// first symbol matches; each later cell removes candidates that are too short or
				// that differ at that position.
				if (j == 0 && m_listTempCombinationData.Count == 0)
				{
					var tableItempairs = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.SlotGame);
					foreach(KeyValuePair<int, rtData> obj in tableItempairs)
					{
						rtDataSlotGame dataSlotGame = (rtDataSlotGame)obj.Value;
						if (dataSlotGame.m_arrayCombination != null &&
							dataSlotGame.m_arrayCombination.Length > j &&
							dataSlotGame.m_arrayCombination[j] == m_arraycheckCombinationSlot[j].m_eSlotType)
						{
							m_listTempCombinationData.Add(dataSlotGame);
						}
					}
				}
				else
				{
					// 갯수밖에 체크하지 않도록
					for (int k = m_listTempCombinationData.Count - 1; k >= 0; --k)
					{
						// Walking k downward lets entries be removed without skipping the one
						// after.
						if (m_listTempCombinationData[k].m_arrayCombination != null)
						{
							if (m_listTempCombinationData[k].m_arrayCombination.Length <= j ||
								m_listTempCombinationData[k].m_arrayCombination[j] != m_arraycheckCombinationSlot[j].m_eSlotType)
							{

								m_listTempCombinationData.Remove(m_listTempCombinationData[k]);
							}
						}
					}
				}
			}

			// Any candidate left matches all three cells of this line; for example, SGCT_1 in
			// every cell keeps each entry beginning SGCT_1, SGCT_1, SGCT_1, and all three cells
			// are highlighted.
			if (m_listTempCombinationData.Count > 0)
			{
				AddSlotRewardItem(i);

				// 당첨 되었기에 하이라이트 표시
				for (int j = 0; j < m_arraycheckCombinationSlot.Length; ++j)
				{
					m_arraycheckCombinationSlot[j].m_UISlotItem.ShowSelectWin(true);
				}
			}
			else
			{
				// 이번엔 이펙트 연출이 3개 모두가 아닌 2개만 연출이 되므로,
				// 조건에 맞게끔 작성한다.
				SlotCombination preSlotCombination = null;
				int iRecursiveCount = 1;

				// Fallback for a partial hit. If the first two cells share a type, the first table
				// entry with exactly two symbols starting with that type pays, and only the first
				// two cells light up. Example: SGCT_4, SGCT_4, SGCT_2.
				if (m_arraycheckCombinationSlot[0].m_eSlotType == m_arraycheckCombinationSlot[1].m_eSlotType)
				{
					preSlotCombination = m_arraycheckCombinationSlot[1];
					++iRecursiveCount;
				}

				if (preSlotCombination != null)
				{
					// 호환되는 유형 체크
					// 갯수밖에 체크하지 않도록
					var tableItempairs = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.SlotGame);
					foreach(KeyValuePair<int, rtData> obj in tableItempairs)
					{
						rtDataSlotGame dataSlotGame = (rtDataSlotGame)obj.Value;
						if ((dataSlotGame.m_arrayCombination != null) &&
							(dataSlotGame.m_arrayCombination.Length == iRecursiveCount) &&
							(dataSlotGame.m_arrayCombination[0] == preSlotCombination.m_eSlotType))
						{
							m_listTempCombinationData.Add(dataSlotGame);


							// 당첨 되었기에 하이라이트 표시
							for (int k = 0; k < (m_arraycheckCombinationSlot.Length - 1); ++k)
							{
								m_arraycheckCombinationSlot[k].m_UISlotItem.ShowSelectWin(true);
							}

							break;
						}
					}

					// Does nothing when no two-symbol entry was found, because AddSlotRewardItem
					// returns on an empty candidate list.
					AddSlotRewardItem(i);

					// 다시 초기화
					iRecursiveCount = 1;
				}
			}
		}

		// Called even when nothing won, so every round ends through StartSlotGameReward.
		StartSlotGameReward();

		if (m_listRewardItem.Count > 0)
		{
			UnitySingleton<AudioManager>.Instance.SoundPlay("FX_slot_result");
		}
	}

	/// <summary>
	/// Records nLine as won and merges each candidate's reward into m_listRewardItem by item index,
	/// scaled by the bet. A reward count of 10 at bet 3 adds 30, and a second line paying the same
	/// item raises the total to 60.
	/// </summary>
	private void AddSlotRewardItem(int nLine)
	{
		if (m_listTempCombinationData.Count == 0)
		{
			return;
		}

		m_nWinLineIndex.Add(nLine);

		// 있으면 추가
		for (int i = 0, nCount = m_listTempCombinationData.Count; i < nCount; ++i)
		{
			stRewardSlot reward;
			reward.itemData	= m_listTempCombinationData[i].linkSlotGameRewardItem.GetData();
			reward.dItemCount = m_listTempCombinationData[i].m_nRewardItemCount * m_nBattingCount;

			bool bAdd = false;
			for (int j = 0, nCount2 = m_listRewardItem.Count; j < nCount2; ++j)
			{
				if (m_listRewardItem[j].itemData.Index == m_listTempCombinationData[i].linkSlotGameRewardItem.GetDataIndex())
				{
					// The struct is copied out, changed and written back because a value-type list
					// element cannot be modified in place.
					stRewardSlot temp = m_listRewardItem[j];
					temp.dItemCount += m_listTempCombinationData[i].m_nRewardItemCount * m_nBattingCount;
					m_listRewardItem[j] = temp;

					bAdd = true;
					break;
				}
			}

			// 없으면 추가
			if (!bAdd)
			{
				m_listRewardItem.Add(reward);											
			}
		}

		// Clearing here leaves the candidate list empty for the next pay line.
		m_listTempCombinationData.Clear();
	}

	protected override int GetPaymentCount()
	{
		// Cost times bet times lines: a cost of 5 with bet 2 and three lines charges 30.
		return m_MiniGameData.m_MiniGameCost * (m_nBattingCount * m_nLineCount);
	}

	// 슬롯게임의 경우에는 시작 중에는 버튼을 못누르게 해야 하기에
	// 별도로 함수를 만들어둔다.
	private void SetButtonEnable(bool bEnable)
	{
		m_btnEffectStart.SetEnable(bEnable);
		m_btnEffectPlus.SetEnable(bEnable);
		m_btnEffectMinus.SetEnable(bEnable);
		m_btnEffectLinePlus.SetEnable(bEnable);
		m_btnEffectLineMinus.SetEnable(bEnable);

		if (m_btnEffectMaxBatting != null)
		{
			m_btnEffectMaxBatting.SetEnable(bEnable);
		}

		if (m_btnEffectClearBatting != null)
		{
			m_btnEffectClearBatting.SetEnable(bEnable);
		}
	}

	// 리워드 코루틴 시작
	private void StartSlotGameReward()
	{
		// StartGetReward re-enters this method for each further reward, and each pass works on the
		// list's first element.
		m_eGamePhase = SlotGamePhase.SGP_REWARD;

		if (m_listRewardItem.Count > 0)
		{
			// Only the first reward drives the gold counter, and only when that reward is gold
			// goods.
			rtDataItem itemData = m_listRewardItem[0].itemData;

			if (itemData.m_itemType == ITEM_TYPE.IT_GOODS)
			{
				rtDataGoods goodsData = (rtDataGoods)itemData;

				if (goodsData.m_GoodsType == GOODS_TYPE.GT_GOLD)
				{

					m_CountWinGold.SetMaxCount(1);
					m_CountWinGold.SetMaxCount(m_listRewardItem[0].dItemCount);
				}
				
			}

			int nCount = m_nWinLineIndex.Count;
			for (int i = 0; i < nCount; ++i)
			{
				RUITools.SetAlpha(m_spriteLineNos[m_nWinLineIndex[i]], 1f);
				RUITools.SetAlpha(m_spriteLines[m_nWinLineIndex[i]], 1f);
			}

			RUITools.SetActive(m_objWinEffect, true);
			StartCoroutine(ShowSlotGameRewardEffect(itemData));
		}
		else
		{
			SetButtonEnable(true);
			m_eGamePhase = SlotGamePhase.SGP_NONE;
		}
	}

	private IEnumerator ShowSlotGameRewardEffect(rtDataItem rewardItem)
	{
		// The three-second wait lets the win effect play before the popup opens.
		yield return new WaitForSeconds(3f);
		var rouletteReward = (UIMiniGameReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MINIGAME_REWARD);
		// The popup's callback, StartGetReward, continues the chain when the player takes the
		// reward.
		rouletteReward.SetEvent(StartGetReward);

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Roulette_Reward_Description"),
			NonStopDataManager.ToLocalize(rewardItem.m_strName), TelrariaFuntion.PositionalNumber(m_listRewardItem[0].dItemCount));

		rouletteReward.SetInfo(rewardItem, m_listRewardItem[0].dItemCount,
			NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());

		// Removing the shown reward makes the next StartSlotGameReward call present the following
		// one.
		m_listRewardItem.Remove(m_listRewardItem[0]);
	}

	/// <summary>
	/// Passes the reward to the listener, then either shows the next reward or ends the round.
	/// </summary>
	private void StartGetReward(rtDataItem itemData, double d)
	{
		if (OnMiniGameRewardEvent != null)
		{
			OnMiniGameRewardEvent(itemData, d);
		}

		// 더 있을 경우에는 다음 슬롯게임 보상까지만 실행
		if (m_listRewardItem.Count > 0)
		{
			StartSlotGameReward();
		}
		else
		{
			// 지불 가능한만큼 지불이 되지 않을 경우에는 카운트를 초기화
			if (GetPaymentCount() > m_dMedalCount)
			{
				m_nBattingCount = 1;
				m_nLineCount = 1;

				UpdateBatting();
				UpdateLine();
			}

			SetButtonEnable(true);
			m_eGamePhase = SlotGamePhase.SGP_NONE;
		}
	}

	public void OnClickStart()
	{
		// Only raises the start event with bet times lines; the spin itself begins in
		// OnStartSlotGame.
		if (m_eGamePhase != SlotGamePhase.SGP_NONE)
		{
			return;
		}

		if (OnMiniGameStartEvent != null)
		{
			OnMiniGameStartEvent(m_MiniGameData, (m_nBattingCount * m_nLineCount));
		}
	}

	public void OnClickLineUp()
	{
		// The increment is undone when it passes five lines or when it makes the payment exceed
		// the medals held.
		++m_nLineCount;

		if (m_nLineCount > m_nMaxLineCount || GetPaymentCount() > m_dMedalCount)
		{
			--m_nLineCount;
		}

		UpdateLine();
	}

	public void OnClickLineDown()
	{
		--m_nLineCount;

		if (m_nLineCount < 1)
		{
			m_nLineCount = 1;
		}

		UpdateLine();
	}

	public override bool IsGamePlaying()
	{
		// True for START, CHECK_SLOT and REWARD, by their order in SlotGamePhase.
		return (m_eGamePhase >= SlotGamePhase.SGP_START && m_eGamePhase <= SlotGamePhase.SGP_REWARD);
	}
}
