/*
 * Runs survival play, where each stage is a day and the monster level equals the live day. A stage
 * clears when game points reach the day's clear point, or, on the linked bonus stage, when its
 * countdown hits zero. A cleared stage with a boss either shows the boss button or switches to
 * auto spawn. Advancing raises the live day, and the clear-day count catches up at the stage
 * change. Rebirth warps with its own message and colour, then reloads at day 1, stage 1001. In
 * Play it also drives the first-run tutorial leads.
 */
using System.Collections.Generic;
using nonstopCommon.Data;
using UnityEngine;

public class SurvivalMode : AdventureMode
{
	protected UISurvivalMode					m_UISurvivalMode;
	/// <summary>
	/// Current tutorial lead, filled by CreateQuestLeadUI; while it is active, no new lead starts.
	/// </summary>
	private UITutorialLead						m_UITutorialLead;

	/// <summary>
	/// Full and remaining bonus countdown in seconds; the remaining time is reset to 0 on a stage
	/// that is not the bonus stage.
	/// </summary>
	protected float								m_fBonusStageMaxTime;
	protected float								m_fBonusStageTime;

	protected bool								m_bPopupActive; // popup 켜진 상태에서 bonustime 소비 막음

	/// <summary>
	/// Set by OnRebirthStart; the warp, fade, message, colour and stage change hooks check it to
	/// take the rebirth path.
	/// </summary>
	protected bool								m_bRebirthStart;

	public SurvivalMode( GamePlayManager ownerManager ) : base( ownerManager )
	{
	}


	public override void Link_UIEvent( CameraManager cameraMgr )
	{
		base.Link_UIEvent( cameraMgr );

		m_UISurvivalMode = ( UISurvivalMode )CreateUIMode( "SurvivalModeUI");
		m_UISurvivalMode.SetSurvivalLiveDay( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() );

		m_UIAdventureMode.SetSurvivalLiveDay( UnitySingleton<PlayerGameInfo>.Instance.GetClearDayCount() );
	}

	public override void Create()
	{
		base.Create();
	}

	protected override void CreateData()
	{
		base.CreateData();

		InitBonusStageInfo();
	}

	protected override int GetMonsterLevel()
	{
		return UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay();
	}

	protected override void SetStageClearGamePoint()
	{
		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();

		// The current stage is the bonus stage when its index equals the data index of the mode's
		// linked bonus stage; the same test appears in the bonus timer, clear check and next-stage
		// code.
		if( modeData != null && modeData.linkInstanceSurvivalBonusStage != null && modeData.linkInstanceSurvivalBonusStage.GetDataIndex() == UnitySingleton<PlayerGameInfo>.Instance.GetCurStageIndex() )
			return;

		// 보너스 스테이지 아닐때만 표시해준다
		m_UISurvivalMode.UpdateStageGamePoint( m_nGamePoint, modeData.m_ClearPoint );
	}

	protected virtual void InitBonusStageInfo()
	{
		// Reset first so a normal stage carries no leftover bonus time.
		m_fBonusStageTime = 0;
		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();
		if( modeData != null && modeData.linkInstanceSurvivalBonusStage != null && modeData.linkInstanceSurvivalBonusStage.GetDataIndex() == UnitySingleton<PlayerGameInfo>.Instance.GetCurStageIndex() )
		{
			m_fBonusStageMaxTime = ( float )NonStopDataManager.GetMethod().GetKeyValue( "SurvivalModeBonusStagePlayTime").m_dValue;
			m_fBonusStageTime = m_fBonusStageMaxTime;
			UpdateBonusStageRemainTime();
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		UpdateBonusStageRemainTime();
		CheckTutorialPhase();
	}

	protected virtual void UpdateBonusStageRemainTime()
	{
		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();
		if( modeData == null || modeData.linkInstanceSurvivalBonusStage == null || modeData.linkInstanceSurvivalBonusStage.GetDataIndex() != UnitySingleton<PlayerGameInfo>.Instance.GetCurStageIndex() )
			return;

		// Counts down only in Play with no popup, clamped at 0; 0.3 left and a 0.5 frame gives 0.
		if( m_GameModePhase == GameModePhase.GMP_Play && !m_bPopupActive )
		{
			m_fBonusStageTime -= Time.deltaTime;
			if( m_fBonusStageTime < 0 )
				m_fBonusStageTime = 0;
		}

		m_UISurvivalMode.UpdateStageBonusTime( m_fBonusStageTime, m_fBonusStageMaxTime );
	}

	/// <summary>
	/// The reward list comes from the player level and is stored as unconfirmed. The stage clears
	/// only through the box callback SaveBossRewardItemInfo, so an empty list opens no box.
	/// </summary>
	protected override void BossClearReward()
	{
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( 1, 0, nonstopCommon.CommDefine.QuestType.QT_StageClear );

		// rewardBox
		List<CItemBaseInfo> listRewardInfo = new List<CItemBaseInfo>();
		RewardManager.CalBossClearReward( ref listRewardInfo, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() );
		if( listRewardInfo.Count > 0 )
		{
			UnitySingleton<PlayerGameInfo>.Instance.SetUnconfirmedRewardInfo( listRewardInfo );

			UIRewardBox rewardBox = (UIRewardBox)PopUpManager.Instance.OpenPopUpUI( UI_ID.UI_REWARD_BOX, false );
			rewardBox.Init( m_UIAdventureMode.OnRewardBoxOpen, SaveBossRewardItemInfo );
			rewardBox.SetInfo( UnitySingleton<PlayerGameInfo>.Instance.GetUnconfirmedRewardInfo() );
			rewardBox.ShowClearEffect();
		}
	}

	protected virtual void OnBossRewardCheckDone()
	{
		StageClear();
		m_fStageRewardWaitTime = 0.5f;
	}

	protected virtual void SaveBossRewardItemInfo( List<CItemBaseInfo> listReward )
	{
		m_UIAdventureMode.UpdateUnconfirmedReward();
		OnBossRewardCheckDone();
	}

	/// <summary>
	/// The flag is set before StageClear and StartStageWarp, so the warp effect is skipped and the
	/// rebirth message, colour and stage change are used.
	/// </summary>
	protected override void OnRebirthStart()
	{
		m_bRebirthStart = true;

		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( 1, 0, nonstopCommon.CommDefine.QuestType.QT_MonsterKill );
		StageClear();
		StartStageWarp();

		m_getGamePlayManager.ShowRebirthEffect( m_Player );
	}

	protected override void OnPopupOpen( UIPopUp popupUI )
	{
		base.OnPopupOpen( popupUI );
		m_bPopupActive = true;
	}

	protected override void OnPopupClose( UIPopUp popupUI )
	{
		base.OnPopupClose( popupUI );
		m_bPopupActive = false;
	}

	protected override void CheckStageClear()
	{
		// Skipped while the boss battle flag is set.
		if( m_bBossBattle == true )
			return;

		bool bClear = false;
		rtDataSurvivalStageMode modeData = UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData();
		if( modeData.linkInstanceSurvivalBonusStage != null && modeData.linkInstanceSurvivalBonusStage.GetDataIndex() == UnitySingleton<PlayerGameInfo>.Instance.GetCurStageIndex() )
		{
			if( m_fBonusStageTime <= 0 )
				bClear = true;
		}
		else if( m_nGamePoint >= modeData.m_ClearPoint )
			bClear = true;

		if( bClear )
		{
			rtDataStage curStageData = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();
			// A positive boss index means the stage has a boss, so the clear waits for it.
			if( curStageData.m_nIndexBoss > 0 )
			{
	            rtDataEnemy bossInfo = (rtDataEnemy)NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Enemy, curStageData.m_nIndexBoss );

				m_UISurvivalMode.ShowTargetCountInfo( false );

				// With auto spawn off, the boss button shows with a difficulty from the boss data
				// and the monster level; otherwise the phase moves to BossAutoSpawn.
				if( OptionManager.GetBossAutoSpawn() == false )
					m_UIAdventureMode.ShowBossBtn( true, GetBossLevelOfDifficulty( bossInfo, GetMonsterLevel() ) );
				else
					m_GameModePhase = GameModePhase.GMP_BossAutoSpawn;
			}
			else
			{
				// With no boss, the stage clears at once, the clear quest counts one, and the
				// player wins.
				StageClear();
				UnitySingleton<QuestManager>.Instance.SetQuestFullFill( 1, 0, nonstopCommon.CommDefine.QuestType.QT_StageClear );
				m_Player.OnWin();
			}
		}
	}

	public override void SetNextStageInfo()
	{
		// During rebirth, no next stage is chosen; StageChangeForRebirth sets the stage.
		if( m_bRebirthStart )
			return;

		// 보너스 타임 끝나서 실패 했을 경우 다시 돌아가도록 함
		if( m_bPlayerDead && UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData() != null && 
			UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData().linkInstanceSurvivalBonusStage != null &&
			UnitySingleton<PlayerGameInfo>.Instance.GetCurSurvivalModeData().linkInstanceSurvivalBonusStage.GetDataIndex() == UnitySingleton<PlayerGameInfo>.Instance.GetCurStageIndex() )
		{
			// m_tempLevelInfo1 keeps the level being left and m_tempLevelInfo2 the one
			// SetNextStage loads, after it raises the live day.
			m_tempLevelInfo1 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
			m_tempLevelInfo2 = SetNextStage();
			return;
		}

		base.SetNextStageInfo();
	}

	public override void StageChangeScreenStartDone()
	{
		if( m_bRebirthStart )
		{
			StageChangeForRebirth();
			return;
		}

		// The clear count rises only on a normal stage change, not on a campsite or gold dungeon
		// move or after a death, and it never passes the live day; a count of 4 with live day 5
		// becomes 5.
		if( !m_bCampsiteMove && ! m_bGoldDungeonMove && !m_bPlayerDead )
		{
			if( UnitySingleton<PlayerGameInfo>.Instance.GetClearDayCount() < UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() )
				UnitySingleton<PlayerGameInfo>.Instance.AddClearDayCount();

			m_UISurvivalMode.SetSurvivalLiveDay( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() );
			m_UIAdventureMode.SetSurvivalLiveDay( UnitySingleton<PlayerGameInfo>.Instance.GetClearDayCount() );
		}

		m_UISurvivalMode.ShowTargetCountInfo( true );

		// Reruns the bonus setup for the new stage before the base handling.
		InitBonusStageInfo();

		base.StageChangeScreenStartDone();
	}

	protected override StageLevelInfo SetNextStage()
	{
		// Raises the live day by one and loads that day's stage, so day 3 goes to day 4.
		UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalModeLiveDay( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() + 1 );
		UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalStageMode( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() );
		return Singleton<LevelInfoManager>.Instance.GetLevelInfo();
	}

	/// <summary>
	/// Sets the stage-change phase, starts the rebirth in PlayerGameInfo, resets to live day 1 at
	/// stage 1001, and reloads through the in-game loading scene.
	/// </summary>
	private void StageChangeForRebirth()
	{
		m_GameModePhase = GameModePhase.GMP_ChageStage;

		UnitySingleton<PlayerGameInfo>.Instance.RebirthStart();

		UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalModeLiveDay( 1 );

		UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex( 1001 );

		SceneManager.LoadScene( "02_Loading_InGame" );
	}

	public override void ShowWarpEffect()
	{
		if(!m_bRebirthStart )
			base.ShowWarpEffect();
	}

	public override float GetChangeScreenFadeTime()
	{
		// 리버스 상행
		if( m_bRebirthStart == false )
			return base.GetChangeScreenFadeTime();

		return 3.0f;
	}

	protected override string GetWarpMessage()
	{
		if( m_bRebirthStart == false )
			return base.GetWarpMessage();

		return NonStopDataManager.ToLocalize( "$strKey_UI_Rebirth_Ing" );
	}

	protected override Color GetWarpColor()
	{
		if( m_bRebirthStart == false )
			return base.GetWarpColor();

		return Color.white;
	}

	/// <summary>
	/// Runs each update in Play once the title is loaded and the campsite introduction is done. It
	/// stops after the enchant, potion and rebirth tutorials are all complete.
	/// </summary>
	private void CheckTutorialPhase()
	{
		if( m_GameModePhase != GameModePhase.GMP_Play )
			return;
		
		if( !UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded || !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_CampsiteIntroduction ) ) // 첫 실행 후 게임 튜토리얼 시작
			return;

		if( UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_UnitEnchant ) && UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_HolyAndPotion ) && UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_Rebirth ) )
			return;

		if( m_UITutorialLead != null && m_UITutorialLead.IsActive() )
			return;

		// The hero menu stays locked until an enchant alarm appears. Then it unlocks, the enchant
		// lead starts with TutorialEnd as its end callback, units pause, and the survival UI gets
		// the lead.
		if( !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_UnitEnchant ) )
		{
			m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Hero, true );

			if( m_UIAdventureMode.IsUnitEnchantAlram() )
			{
				m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Hero, false );
				m_UIAdventureMode.CreateQuestLeadUI( ref m_UITutorialLead );
				m_UITutorialLead.StartTutorialLead( TutorialLeadType.TLT_UnitEnchant, TutorialLeadPhase.TLP_UnitEnchant, m_UIAdventureMode, TutorialEnd );

				TutorialLeadUnitEnchant lead = ( TutorialLeadUnitEnchant )m_UITutorialLead.GetCurTutorialLead();
				m_UnitManager.OnPause( true );

				m_UISurvivalMode.SetUITutorialLead( m_UITutorialLead );
			}
		}

		// The item menu stays locked until TutorialEnd starts the potion lead.
		if( !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_HolyAndPotion ) )
		{
			m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Item, true );
		}

		if( !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_Rebirth ) )
		{
			// 일정 레벨 달성시
			m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Rebirth, true );

			// The rebirth lead starts once cleared days reach the SurvivalModeRebirthDay key
			// value, and units pause.
			if( UnitySingleton<PlayerGameInfo>.Instance.GetClearDayCount() >= NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthDay").m_dValue )
			{
				m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Rebirth, false );
				m_UIAdventureMode.CreateQuestLeadUI( ref m_UITutorialLead );
				m_UITutorialLead.StartTutorialLead( TutorialLeadType.TLT_Rebirth, TutorialLeadPhase.TLP_RebirthInfo, m_UIAdventureMode, TutorialEnd );

				TutorialLeadRebirth lead = ( TutorialLeadRebirth )m_UITutorialLead.GetCurTutorialLead();
				m_UnitManager.OnPause( true );

				m_UISurvivalMode.SetUITutorialLead( m_UITutorialLead );
			}
		}
	}

	/// <summary>
	/// When a lead ends with the enchant tutorial done and the potion one not, it chains straight
	/// into the potion lead, so units stay paused. In any other case, units resume.
	/// </summary>
	private void TutorialEnd()
	{
		if( UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_UnitEnchant ) && !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted( FirstTutorialPhase.FTP_HolyAndPotion ) )
		{
			m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Item, false );
			m_UIAdventureMode.CreateQuestLeadUI( ref m_UITutorialLead );
			m_UITutorialLead.StartTutorialLead( TutorialLeadType.TLT_HolyAndPotion, TutorialLeadPhase.TLP_HolyAndPotionDescription, m_UIAdventureMode, TutorialEnd );

			TutorialLeadPotion lead = ( TutorialLeadPotion )m_UITutorialLead.GetCurTutorialLead();
		}
		else
		{
			m_UnitManager.OnPause( false );
		}
	}
}
