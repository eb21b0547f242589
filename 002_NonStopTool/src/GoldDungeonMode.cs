/*
 * Runs a gold dungeon as a survival stage that is one timed run. The timer length comes from the
 * GoldDungeonPlayTime key value. It counts down only in Play with no popup open, and at zero the
 * stage clears and the player wins. Kills and game points are not tracked. The next stage is index
 * 1001 for a campsite move or campsite start; otherwise it is the survival stage for the current
 * live day.
 */
using nonstopCommon.Data;
using UnityEngine;

public class GoldDungeonMode : SurvivalMode
{
	public GoldDungeonMode( GamePlayManager ownerManager ) : base( ownerManager )
	{

	}

	protected override void InitBonusStageInfo()
	{
		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();

		m_fBonusStageMaxTime = ( float )NonStopDataManager.GetMethod().GetKeyValue( "GoldDungeonPlayTime" ).m_dValue;
		m_fBonusStageTime = m_fBonusStageMaxTime;
		// Pushes the full time to the UI at once.
		UpdateBonusStageRemainTime();
	}

	protected override void SetStageClearGamePoint()
	{

	}

	protected override void UpdateBonusStageRemainTime()
	{
		if( m_GameModePhase == GameModePhase.GMP_Play && !m_bPopupActive )
		{
			// Clamped at 0; with 0.3 left and a 0.5 frame, the timer reads 0.
			m_fBonusStageTime -= Time.deltaTime;
			if( m_fBonusStageTime < 0 )
				m_fBonusStageTime = 0;
		}

		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();
		m_UISurvivalMode.UpdateStageBonusTime( m_fBonusStageTime, m_fBonusStageMaxTime );
	}

	protected override string GetWarpMessage()
	{
		// Once the stage has started, the base message is used; before that, the gold dungeon
		// title is shown.
		if( m_GameModePhase >= GameModePhase.GMP_Start )
			return base.GetWarpMessage();

		return NonStopDataManager.ToLocalize( "$strKey_UI_GoldDungeon" );
	}

	protected override void AddMonsterKillCount( Unit unit )
	{
	}

	protected override void CheckStageClear()
	{
		if( m_fBonusStageTime <= 0 )
		{
			StageClear();
			m_Player.OnWin();
		}
	}

	/// <summary>
	/// During rebirth, no next stage is picked here; the rebirth stage change sets it instead.
	/// </summary>
	public override void SetNextStageInfo()
	{
		if( m_bRebirthStart )
			return;

		m_tempLevelInfo1 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		if( m_bCampsiteMove == true )
		{
			UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex( 1001 );
			m_tempLevelInfo2 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		}
		else
		{
			m_tempLevelInfo2 = SetNextStage();
		}
	}

	protected override StageLevelInfo SetNextStage()
	{
		if( UnitySingleton<PlayerGameInfo>.Instance.m_bStartCampsiteGoldDungeon == true )
			UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex( 1001 );
		else
			UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalStageMode( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() );
		// Unlike SurvivalMode.SetNextStage, the live day is not raised.
		return Singleton<LevelInfoManager>.Instance.GetLevelInfo();
	}
}
