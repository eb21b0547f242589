/*
 * Runs the training tutorial on top of survival mode. StartGamePlay pauses units and shows the
 * training UI at the ready phase. While that UI is hidden, OnUpdate checks the trigger of the
 * current phase and pauses to show its panel; the triggers are a spawn group reached, a monster or
 * the player at half HP, monsters close by, or enough kills. A click on the panel's action goes to
 * OnClickAction, which unpauses, starts the boss in the boss phase and moves on to the next phase,
 * skipping the potion step. After the boss reward, the click on the done phase leaves for the
 * campsite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//--------------------------------------------------------------------------
//튜토리얼 파트
public class TrainingMode : SurvivalMode
{
	protected UITrainingMode m_UITrainingMode;
	/// <summary>
	/// The current tutorial step. OnClickAction advances it to the next TutorialPhase value, so the
	/// declared enum order is the tutorial order.
	/// </summary>
	protected TutorialPhase	 m_eTrainingPhase;
	/// <summary>
	/// The number of kills that unlocks the boss phase. Create sets it to the level's spawn count
	/// minus 2, so a level that spawns 12 units needs 10 kills.
	/// </summary>
	private int m_nTrainingSpawnUnitCount;
	/// <summary>
	/// Set once the kills reach m_nTrainingSpawnUnitCount; UpdatePhaseBoss waits for this flag.
	/// </summary>
	private bool m_bShowBossBtn = false;

	/// <summary>
	/// Reset at each phase advance. UpdatePhaseBoss shows its panel once this reaches 1 second.
	/// </summary>
	private float m_fTrainingWaitTime = 0.0f;

	public TrainingMode( GamePlayManager ownerManager ) : base( ownerManager )
	{ 
	
	}

	public override GAME_MODE_TYPE GetGameModeType() { return GAME_MODE_TYPE.GMT_TRAINING; }

	/// <summary>
	/// Hides the speed, auto-skill, holy bullet, potion, menu, goods, menu icon, survival day and
	/// target-count widgets that the base modes set up.
	/// </summary>
	public override void Link_UIEvent( CameraManager cameraMgr)
	{
		base.Link_UIEvent( cameraMgr );

		RUITools.SetActive( m_UIAdventureMode.m_UIGameSpeedItem, false );
		RUITools.SetActive( m_UIAdventureMode.m_UIAutoSkillItem, false );
		RUITools.SetActive( m_UIAdventureMode.m_UIHolyBulletItem, false );
		RUITools.SetActive( m_UIAdventureMode.m_UIPotionItem, false );
		RUITools.SetActive( m_UIAdventureMode.m_UIMenuButton, false );
		RUITools.SetActive(UIManager.Instance.GetObjMenuGoods(), false);

		for( int i = 0; i < m_UIAdventureMode.m_arrayMenuIcon.Length; ++i )
		{
			RUITools.SetActive( m_UIAdventureMode.m_arrayMenuIcon[i], false );
		}

		RUITools.SetActive( m_UISurvivalMode.m_UISurvivalDay, false );
		RUITools.SetActive( m_UISurvivalMode.m_progressTargetCount, false );
	}

	public override void Create()
	{
		base.Create();

		StageLevelInfo pStageLevelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();

		m_nTrainingSpawnUnitCount = pStageLevelInfo.GetSpawnUnitCount() - 2;

		for (int i = 0; i < m_UIAdventureMode.m_tranSkill.Length; ++i)
		{
			RUITools.SetActive(m_UIAdventureMode.m_tranSkill[i], false);
		}
	}

	protected override void SetStageClearGamePoint()
	{
		//튜토리얼 모드에서는 골드버튼 넣지 않는다.
		return;
	}

	public override void OnUpdate( )
	{
		base.OnUpdate( );

		Player pPlayer = m_UnitManager.GetPlayer( );
		if( !pPlayer )
			return;

		// Triggers are checked only while no tutorial panel is showing. Once a panel appears,
		// nothing advances until its action is clicked.
		if( m_UITrainingMode == null || m_UITrainingMode.GetActive() )
			return;

		if( m_eTrainingPhase == TutorialPhase.TP_NormalAttack )
		{
			UpdatePhaseNormalAttack( pPlayer );
		}
		else if( m_eTrainingPhase == TutorialPhase.TP_SkillAttack )
		{
			UpdatePhaseSkillAttack( pPlayer );
		}
		else if( m_eTrainingPhase == TutorialPhase.TP_UsePotion )
		{
			UpdatePhaseUsePotion( pPlayer );
		}
		else if ( m_eTrainingPhase == TutorialPhase.TP_UseHolyBullet )
		{
			UpdatePhaseUseHolyBullet (pPlayer);
		}
		else if( m_eTrainingPhase == TutorialPhase.TP_Boss )
		{
			UpdatePhaseBoss( pPlayer );
		}
	}

	protected override void OnMonsterDead( Unit unit, HitInfo hitInfo )
	{
		// Replaces the base handling: each monster death only counts a kill.
		// SetStageClearGamePoint is overridden to do nothing.
		m_nGamePoint++;
		SetStageClearGamePoint( );

        if (m_nGamePoint >= m_nTrainingSpawnUnitCount)
		{
			m_bShowBossBtn = true;
		}
	}

	protected override void OnBossDead( Unit unit, HitInfo hitInfo )
	{
		base.OnBossDead( unit, hitInfo );

		// The skip button is hidden only if the base handler has moved the mode into the boss
		// clear phase.
		if( m_GameModePhase == GameModePhase.GMP_BossClear )
		{
			m_UITrainingMode.HideSkip( );
		}
	}

	private void OnClickAction( TutorialPhase type )
	{
		// Clicks for any phase other than the current one are ignored. A repeated click of the
		// same action therefore cannot advance twice, because the phase has already moved on.
		if( type != m_eTrainingPhase )
			return;

		m_UnitManager.OnPause( false);

		if( m_eTrainingPhase == TutorialPhase.TP_Boss )
		{
			StartBossBattle( );
		}

		//다 본거면 끝내기
		if (m_eTrainingPhase == TutorialPhase.TP_Done)
		{
			OnGoCampsite();
		}

		// Casting through byte steps to the next declared TutorialPhase value.
		m_eTrainingPhase = (TutorialPhase)(byte)((byte)m_eTrainingPhase + 1);

		//포션 쓰기는 넘어가자.
		if (m_eTrainingPhase == TutorialPhase.TP_UsePotion)
		{
			// Landing on TP_UsePotion steps one value further, so clicking never reaches the
			// potion panel.
			m_eTrainingPhase = (TutorialPhase)(byte)((byte)m_eTrainingPhase + 1);
		}

		m_fTrainingWaitTime = 0.0f;
	}

	public override void StartBossBattle( )
	{
		// This guard makes repeated calls create only one boss.
		if( m_bBossBattle )
			return;

		m_bBossBattle = true;

		m_UIAdventureMode.ShowBossBtn( false , 1);
		m_UnitManager.GetPlayer( ).InitState( );

		m_nSpawnGroupIndex = 3;
		CreateBoss( );
		StartBossEffect( );
	}

	private void TrainingClear()
	{
		//보스 클리어 하기 전에 보스의 다양한 패턴을 보여줘야 하므로
		//1001로 임시로 바꾸어줌
		UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(1001);
		m_UnitManager.GetPlayer().InitState();

		int nGuardiansCount = m_UnitManager.GetGuardians().Count;
		for (int i = 0; i < nGuardiansCount; ++i)
		{
			m_UnitManager.GetGuardians()[i].InitState();
		}

		StartStageWarp();
	}

	/// <summary>
	/// Stores the boss clear reward, computed for the player's level, as an unconfirmed reward. It
	/// then sets the phase to TP_Done before calling OnClickAction, so that method's phase check
	/// passes and it calls OnGoCampsite.
	/// </summary>
	private void OnSkip( )
	{
		List<CItemBaseInfo> listTempUndeterminedReward = new List<CItemBaseInfo>();
		RewardManager.CalBossClearReward(ref listTempUndeterminedReward, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() );
		UnitySingleton<PlayerGameInfo>.Instance.SetUnconfirmedRewardInfo(listTempUndeterminedReward);
		m_UIAdventureMode.UpdateUnconfirmedReward();
		
		m_eTrainingPhase = TutorialPhase.TP_Done;
		OnClickAction( TutorialPhase.TP_Done);
	}

	protected override void OnPopupClose( UIPopUp popupUI )
	{
		// While a tutorial panel is showing, closing a popup leaves the game paused.
		if( m_UITrainingMode.GetActive( ) )
			return;

		m_UnitManager.OnPause( false );
	}

	public override void StartGamePlay()
	{
		m_GameModePhase = GameModePhase.GMP_Play;
		
		m_eTrainingPhase = TutorialPhase.TP_Ready;
		// Units stay paused until the ready panel's action is clicked.
		m_UnitManager.OnPause( true );

		m_UITrainingMode = (UITrainingMode)CreateUIMode( "TrainingModeUI" );
		m_UITrainingMode.SetUIMode(m_UIAdventureMode, m_UISurvivalMode);
		// The UI sends clicks back through OnClickAction, OnUseSkill and OnSkip.
		m_UITrainingMode.SetEvent( OnClickAction, OnUseSkill, OnSkip );

		m_UITrainingMode.InitPlayerUnitInfo( (PlayerUnitInfo)m_Player.GetUnitInfo( ), GetGameModeType( ) );

		m_UITrainingMode.ActiveTutorialPhase( TutorialPhase.TP_Ready );
	}

	private void UpdatePhaseNormalAttack(Player player)
	{
		// The normal attack phase shows no panel. Reaching spawn group 2 switches straight to the
		// skill phase, whose trigger is checked on the following frames.
		if( m_nSpawnGroupIndex == 2 )
		{
			m_eTrainingPhase = TutorialPhase.TP_SkillAttack;
		}
	}

	private void UpdatePhaseSkillAttack( Player player )
	{
		// Fires when the monster nearest the player, by edge distance, is at half HP or below. If
		// no monster is found, the phase keeps waiting.
		Unit unit = FindUnitFuntion.GetFindNearUnit( m_UnitManager.GetMonsters( ), player, float.MaxValue );
		if( unit == null )
			return;

		float fHpRate = unit.GetUnitHpRate( );

		if( fHpRate > 0.5f )
			return;

		m_UnitManager.OnPause( true );
		m_UITrainingMode.ActiveTutorialPhase( TutorialPhase.TP_SkillAttack );
	}

	private void UpdatePhaseUsePotion( Player player )
	{
		// The panel shows once the player's HP rate drops to 0.5 or below.
		float fHpRate = player.GetUnitHpRate( );

		if( fHpRate > 0.5f )
			return;

		m_UnitManager.OnPause( true );
		m_UITrainingMode.ActiveTutorialPhase( TutorialPhase.TP_UsePotion );
	}

	private void UpdatePhaseUseHolyBullet( Player player )
	{
		float fMinDistance = float.MaxValue;
		int unitCount = m_UnitManager.GetMonsters ().Count;

		if( unitCount <= 1 ) //1마리가 남아 있든지 다 잡든지
			return;

		for (int i = 0; i < unitCount; i++) 
		{
			Unit unit = m_UnitManager.GetMonsters ()[i];

			if( !unit.m_bActive ||unit.IsDead() )
				continue;

			// Each active living monster gets OnHitAlarm with the player. The closest centre
			// distance is tracked, with no collision radii subtracted.
			unit.OnHitAlarm (unit, player);
			float distance = Vector3.Distance (player.GetPosition (), unit.GetPosition ());

			if( distance < fMinDistance )
				fMinDistance = distance;
		}

		// The holy bullet panel shows once any such monster is within 3 units of the player.
		if (fMinDistance <= 3f) 
		{
			m_UnitManager.OnPause (true);
			m_UITrainingMode.ActiveTutorialPhase (TutorialPhase.TP_UseHolyBullet);
		}
	}

	private void UpdatePhaseBoss( Player player )
	{
		if( m_bShowBossBtn == false )
			return;

		// The timer runs only after the boss unlock, so the panel appears 1 second after the later
		// of the unlocking kill and the last phase change.
		m_fTrainingWaitTime += Time.deltaTime;

		if( m_fTrainingWaitTime < 1.0f )
			return;

		m_UnitManager.OnPause( true );
		m_UITrainingMode.ActiveTutorialPhase( TutorialPhase.TP_Boss );
	}

	private void UpdateTutorialReward( )
	{
		m_fTrainingWaitTime += Time.deltaTime;
		if( m_fTrainingWaitTime <= 0.2f )
			return;

		RUITools.SetActive( m_UITrainingMode, false );
		m_eTrainingPhase = TutorialPhase.TP_Finish;
	}

	public override void StageChangeScreenStartDone()
	{
		// Marks the training tutorial complete and saves it before the base screen change goes on.
		UnitySingleton<PlayerGameInfo>.Instance.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		UnitySingleton<PlayerGameInfo>.Instance.SaveData();

		base.StageChangeScreenStartDone();
	}

	/// <summary>
	/// Replaces the base reward handling: it pauses and shows the done panel, whose click leads to
	/// the campsite.
	/// </summary>
	protected override void OnBossRewardCheckDone( )
	{
		m_UnitManager.OnPause( true );
		m_UITrainingMode.ActiveTutorialPhase( TutorialPhase.TP_Done );
	}

	#region 비활성함수
	public override void ShowStageStartName( Action callback )
	{
		// The callback runs at once, so no stage name is shown.
		callback( );
	}

	protected override void BlockScreen( )
	{
		// Screen blocking is skipped during the boss clear phase.
		if( m_GameModePhase == GameModePhase.GMP_BossClear )
			return;

		base.BlockScreen( );
	}
	#endregion
}
