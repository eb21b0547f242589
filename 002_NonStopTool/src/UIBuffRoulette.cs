/// <summary>
/// Popup that hosts the buff roulette minigame and the list of buffs it can give. SetInfo stores
/// the actor and wires the minigame's start and result callbacks here. On start, a weighted random
/// pick over the BuffRoulette table picks the slot to stop on. On the result, a UI_BASE_REWARD
/// popup opens, and its confirm callback closes this popup. The same callback applies the buff to
/// the stored actor and the player's buff manager, then stores the roulette ad time.
/// </summary>
public class UIBuffRoulette : UIPopUp
{
	//-------------------------------------
	private Actor							m_Unit;

	public UIBuffRouletteMiniGame			m_BuffRouletteMiniGame;
	public UIBuffRouletteBuffList			m_BuffList;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_BUFF_ROULETTE;
	}
	
	protected override void SetLocalize()
	{		
	}

	public void SetInfo(Actor unit)
	{
		m_Unit = unit;

		m_BuffRouletteMiniGame.Init(m_PopupCamera,
		                            new NonStopEventListenerMiniGameDataIntParam(OnBuffRouletteStart),
		                            new NonStopEventListeneItemDataDoubleParam(OnBuffRouletteRewardResult));

		m_BuffList.SetInfo();
	}

	void OnBuffRouletteStart(nonstopCommon.Data.rtDataMiniGame miniGameData, int nBatting)
	{
		// Weighted pick: the weights are summed, a roll is drawn in [0, total), and the first row
		// whose running sum exceeds the roll wins. With weights 5, 3 and 2 the total is 10; a roll
		// of 6 fails at 5, passes at 8 and gives slot 1.
		int _MaxWeight = 0;
		var _BuffRouletteTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.BuffRoulette);
		
		foreach (var rouletteData in _BuffRouletteTable)
		{
			nonstopCommon.Data.rtDataBuffRoulette _billItemData = (nonstopCommon.Data.rtDataBuffRoulette)rouletteData.Value;
			
			_MaxWeight += _billItemData.m_RouletteItemWeight;
		}
		
		int _RewardRandomWeight = UnityEngine.Random.Range(0, _MaxWeight);
		int _iWeightTemp = 0;
		int _RouletteIndexCount = 0;
		
		foreach (var rouletteData in _BuffRouletteTable)
		{
			nonstopCommon.Data.rtDataBuffRoulette _BuffRouletteData = (nonstopCommon.Data.rtDataBuffRoulette)rouletteData.Value;
			
			_iWeightTemp += _BuffRouletteData.m_RouletteItemWeight;
			
			if (_RewardRandomWeight < _iWeightTemp)
			{
				// The slot index is the row's position in table order, matching the order in which
				// UIBuffRouletteMiniGame.Start lays out slots.
				m_BuffRouletteMiniGame.OnRouletteStart(_BuffRouletteData.linkRouletteBuffItem.GetData(), _RouletteIndexCount);
				return;
			}
			
			_RouletteIndexCount++;
			
		}
	}

	void OnBuffRouletteRewardResult(nonstopCommon.Data.rtDataItem rewardItem, double dCount)
	{
		UIBaseReward baseReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Roulette_Reward_Description"), 
		                                     NonStopDataManager.ToLocalize(rewardItem.m_strName),
		                                     dCount);
		
		// The reward popup receives a count of 1.0 while the description shows dCount.
		baseReward.SetInfo(rewardItem, 1.0d , NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());
		
		baseReward.SetEvent(new NonStopEventListeneItemDataDoubleParam(BuffRouletteReward));
	}

	void BuffRouletteReward(nonstopCommon.Data.rtDataItem rewradItem , double dCount)
	{
		Close();

		// The popup is closed first, so with no actor it still closes but no buff is applied.
		if(m_Unit == null)
		{
			return;
		}

		m_Unit.AddBuffItem((nonstopCommon.Data.rtDataBuffItem)rewradItem , 0f);
		UnitySingleton<PlayerGameInfo>.Instance.m_BuffItemManager.AddBuffItem((nonstopCommon.Data.rtDataBuffItem)rewradItem);

		UnitySingleton<PlayerGameInfo>.Instance.SetBuffRouletteADSTime();
	}
	
	/// <summary>
	/// Empty override so the Android back key does nothing on this popup.
	/// </summary>
	public override void UpdateAndroidKey( AndroidKeyReult keyState )
	{
	}
}
