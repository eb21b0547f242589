/*
 * The in-game guardian menu window. Init runs the base window setup and then fills the spawn list
 * with the spawn and despawn callbacks. Despawn notices are forwarded to the list, and each frame
 * it re-checks which guardians the player's gems can afford.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;

public class UIGuardianWindow : UIMenuInGameWindow
{
	public UIGuardianSpawnList m_GuardianSpawnList;

	public override MENU_INGAME_TYPE GetMenuType()
	{
		return MENU_INGAME_TYPE.MIT_Guardian;
	}
	
	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Guardian_Name");
	}

	protected override void OnLanguageChangeWindow()
	{
	}

	public void Init(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, NonStopEventListeneGuardianDataParam spawnGuardianEvent, NonStopEventListenerIntParam despawnGuardianEvent,
	                 NonStopEventListenerMenuInGameTypeBoolParam alramEvent, NonStopEventListener closeEvent)
	{
		Init(gameInfo, unitInfo, alramEvent, closeEvent);
		m_GuardianSpawnList.SetInfo(gameInfo, spawnGuardianEvent, despawnGuardianEvent);
	}

	public void OnDespawnGuardian(int nGuardianIndex)
	{
		m_GuardianSpawnList.OnDespawnGuardian(nGuardianIndex);
	}

	protected override void Update()
	{
		base.Update();
		// Uses the player game info held by the base window.
		m_GuardianSpawnList.UpdateCost(m_getPlayerGameInfo);
	}
}
