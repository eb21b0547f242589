/*
 * Buff version of the roulette minigame. Start builds up to ten slots from the BuffRoulette table
 * in table order, then initialises the roulette. OnRouletteStart acts only in the ready phase: it
 * disables the start button, keeps the chosen buff item and spins to the given slot.
 * OpenRewardPopup later passes that item, with a count of 1, to the reward callback. Open clears
 * the kept item.
 */
using UnityEngine;

public class UIBuffRouletteMiniGame : UIMiniGameRoulette
{
	//-------------
	private nonstopCommon.Data.rtDataBuffItem	m_RewardRouletteBuffItem;

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_BuffRoulette_Name");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Start");
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Stop");
	}

	//--------------
	public void Init(Camera setCamera,
	                 NonStopEventListenerMiniGameDataIntParam miniGameStart,
	                 NonStopEventListeneItemDataDoubleParam miniGameReward)
	{
		// Passes null as the base class's first Init argument, then the camera and both callbacks.
		base.Init(null, setCamera, miniGameStart, miniGameReward);
	}
	
	protected override void Start()
	{
		var _BuffRouletteTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.BuffRoulette);
		
		int _InnerIndexCount = 0;
		
		foreach (var rouletteData in _BuffRouletteTable)
		{
			nonstopCommon.Data.rtDataBuffRoulette _BuffRouletteData = (nonstopCommon.Data.rtDataBuffRoulette)rouletteData.Value;
			// Rows past the tenth get no slot, while CreateRouletteItem is still given the full
			// table count.
			if (_InnerIndexCount >= 10) break;

			Transform obj = (Transform)Instantiate(m_transRoulettePrefabs);
			UIBuffRouletteItem rouletteItem = obj.GetComponent<UIBuffRouletteItem>();
			rouletteItem.SetInfo(_BuffRouletteData.linkRouletteBuffItem.GetData());
			CreateRouletteItem(obj, _InnerIndexCount, _BuffRouletteTable.Count);
			_InnerIndexCount++;
		}
		
		InitRouletteInfo();
		
	}

	public override void Open()
	{
		base.Open();

		m_RewardRouletteBuffItem = null;
	}
	
	/// <summary>
	/// Empty override, so no betting display is updated for this roulette.
	/// </summary>
	protected override void UpdateBatting ()
	{
	}
	
	public override void OnRouletteStart(nonstopCommon.Data.Engine.rtData rewardData, int nIndex)
	{
		// Presses outside the ready phase are ignored, so a spin already running keeps its chosen
		// item.
		if( m_eRoulettePhase != RoulettePhase.RP_READY )
		{
			return;
		}
		
		m_btnEffectStart.SetEnable(false);
		m_RewardRouletteBuffItem = (nonstopCommon.Data.rtDataBuffItem) rewardData;
		RouletteStart(nIndex);
	}
	
	protected override void OpenRewardPopup()
	{
		// Does nothing if no reward callback was registered.
		if (OnMiniGameRewardEvent != null)
		{
			OnMiniGameRewardEvent.Invoke(m_RewardRouletteBuffItem, 1.0d);
		}
	}
	
}
