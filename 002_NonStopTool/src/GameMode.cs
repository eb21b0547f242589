/*
 * Base class for a play mode. It owns a UnitManager made in the constructor and later holds the
 * camera, UI and item manager. Create sets the Ready phase and starts the main BGM. Init stores
 * the camera and moves to StartReady through the owning GamePlayManager. StartGamePlay moves to
 * Play, and subclasses override the virtual hooks for stage flow. OnUpdate ticks units with the
 * current phase and then the item manager. Popups pause and resume units, and the preload helpers
 * fill the unit and effect pools between StartPreLoad and EndPreLoad calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMode
{
	protected GamePlayManager					m_getGamePlayManager;

	protected UnitManager						m_UnitManager;
	protected CameraManager						m_GameCamera;
	protected UIMode							m_UIMode;

	protected GetItemManager					m_GetItemManager;

	/// <summary>
	/// IsReadyDone and subclasses compare phases by order, so the enum order of GameModePhase
	/// matters.
	/// </summary>
	protected GameModePhase						m_GameModePhase;

	protected bool								m_bPlayerDead;


	/// <summary>
	/// The unit manager exists from construction, so OnDestroy and every later hook can use it even
	/// before Create.
	/// </summary>
	public GameMode( GamePlayManager ownerManager )
	{
		m_getGamePlayManager = ownerManager;

		m_UnitManager = new UnitManager();
		m_UnitManager.Init();
	}

	public virtual GAME_MODE_TYPE GetGameModeType()
	{
		return GAME_MODE_TYPE.GMT_NONE;
	}

	public virtual void Create()
	{
		// Create must run before the first OnUpdate, which calls m_GetItemManager.OnUpdate.
		m_GetItemManager = new GetItemManager();
		m_GameModePhase = GameModePhase.GMP_Ready;

		PlayMainBGM( 0.5f );
	}

	public virtual void Init( CameraManager camera )
	{
		m_GameCamera = camera;
		// Requires PlayerGameInfo to already hold the current stage data.
		m_GameCamera.CreateEnvironmentEffect( UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().m_strEnvironmentEffectName );

		// Init therefore leaves the phase at GMP_StartReady.
		StartStageReady();
	}

	public virtual void OnDestroy()
	{
		Unlink_UIEvent();
		m_UnitManager.OnDestroy();
	}

	protected UIMode CreateUIMode( string strUIModeName )
	{
		GameObject uiModePrefab = UnitySingleton<ResourceManager>.Instance.GetUIPrefab( strUIModeName );
		// A missing prefab yields null with nothing instantiated and no UI mode handed to the
		// manager.
		if( uiModePrefab == null )
			return null;

		Transform uiModeClone = GameObject.Instantiate( uiModePrefab.transform );

		UIMode uiMode = uiModeClone.GetComponent<UIMode>();
		uiMode.InitPlayerGameInfo( UnitySingleton<PlayerGameInfo>.Instance );

		m_getGamePlayManager.SetUIGameMode( uiMode ); // post update 할 수 있으므로 맨 마지막에 셋해줌

		return uiMode;
	}

	public virtual void Link_UIEvent( CameraManager cameraMgr )
	{
		// Any popup opened through PopUpManager now pauses units until it closes, through the
		// overridable handlers below.
		PopUpManager.Instance.SetEvent( OnPopupOpen, OnPopupClose );
	}

	public virtual void Init_UIEvent()
	{

	}

	public virtual void Unlink_UIEvent()
	{
	}

	/// <summary>
	/// fEndTime goes straight to PlayBGM; nothing plays when no level info is loaded.
	/// </summary>
	protected void PlayMainBGM( float fEndTime = 0.5f )
	{
		StageLevelInfo curStageInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		if( curStageInfo != null )
			UnitySingleton<AudioManager>.Instance.PlayBGM( curStageInfo.m_strMainBGM, fEndTime );
	}
	
	protected void PlayBossBGM( float fEndTime = 0.5f )
	{
		StageLevelInfo curStageInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		if( curStageInfo != null )
			UnitySingleton<AudioManager>.Instance.PlayBGM( curStageInfo.m_strBossBGM, fEndTime );
	}

	public virtual void OnUpdate()
	{
		m_UnitManager.OnUpdate( m_GameModePhase );
		m_GetItemManager.OnUpdate();
	}

	/// <summary>
	/// Places a guardian 1.5 units behind its master, facing the same way; a master at (0,0,0)
	/// facing (0,0,1) gives (0,0,-1.5).
	/// </summary>
	protected void GetGuardianStartPosDir( Unit masterUnit,  out Vector3 vPos, out Vector3 vDir )
	{
		vPos = masterUnit.GetPosition() - (masterUnit.GetDirection() * 1.5f);
		vDir = masterUnit.GetDirection();
	}

	public void UseItem( GameItemInfo item, bool bUse )
	{
		Player player = m_UnitManager.GetPlayer();
		if( player != null )
			player.SetGameItem( item, bUse );
	}

	/// <summary>
	/// Hides every monster, resets every guardian, and resets the player unless bExceptPlayer is
	/// true.
	/// </summary>
	protected void InitAllUnitState( bool bExceptPlayer = false )
	{
		int cnt = m_UnitManager.GetMonsters().Count;
		for( int i = 0; i < cnt; i++ )
			m_UnitManager.HideUnit( m_UnitManager.GetMonsters()[i] );

		if( bExceptPlayer == false )
			m_UnitManager.GetPlayer().InitState();

		cnt = m_UnitManager.GetGuardians().Count;
		for( int i = 0; i < cnt; i++ )
			m_UnitManager.GetGuardians()[i].InitState();
	}

	//// stage
	public virtual void ShowStageStartName( System.Action callback )
	{
	}

	public virtual void StartStageWarp()
	{
	}



	public virtual void SetNextStageInfo()
	{

	}


	/// <summary>
	/// The effect name comes from GetWarpEffect, so subclasses can swap it for the player and each
	/// guardian together.
	/// </summary>
	public virtual void ShowWarpEffect()
	{
		EffectManager.AddEffectInPool( GetWarpEffect(), m_UnitManager.GetPlayer().GetPosition(), m_UnitManager.GetPlayer().GetDirection() );
		int cnt = m_UnitManager.GetGuardians().Count;
		for( int i = 0; i < cnt; i++ )
			EffectManager.AddEffectInPool( GetWarpEffect(), m_UnitManager.GetGuardians()[i].GetPosition(), m_UnitManager.GetGuardians()[i].GetDirection() );

		UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_Temptation" );
	}

	public void DeActiveUnitForStageWarp()
	{
		// 캐릭터들 이펙트 후에 안보이도록 함
		m_UnitManager.ActiveUnit( m_UnitManager.GetPlayer(), false, m_UnitManager.GetPlayer().GetPosition(), m_UnitManager.GetPlayer().GetDirection() );
		int cnt = m_UnitManager.GetGuardians().Count;
		for( int i = 0; i < cnt; i++ )
		{
			Guardian guardian = ( Guardian )m_UnitManager.GetGuardians()[i];
			m_UnitManager.ActiveUnit( guardian, false, guardian.GetPosition(), guardian.GetDirection() );
		}
	}

	public virtual float GetChangeScreenFadeTime()
	{
		return 3;
	}

	public bool IsReadyDone()
	{
		// True once Init has moved the mode past Ready.
		return m_GameModePhase > GameModePhase.GMP_Ready;
	}


	public GameModePhase GetGameModePhase()
	{
		return m_GameModePhase;
	}

	public UnitManager GetUnitManager()
	{
		return m_UnitManager;
	}

	public virtual PlayerUnitInfo GetPlayerUnitInfo()
	{
		return ( PlayerUnitInfo )m_UnitManager.GetPlayer().GetUnitInfo();
	}

	protected virtual string GetWarpEffect()
	{
		return "hero_revival";
	}

	public virtual void StartStageReady()
	{
		// The phase is set before the manager is notified, so the manager already sees StartReady.
		m_GameModePhase = GameModePhase.GMP_StartReady;

		m_getGamePlayManager.StartStageReady();
	}

	public virtual void StartGamePlay()
	{
		m_GameModePhase = GameModePhase.GMP_Play;

		// Reports the live day minus one as quest progress; live day 4 reports 3.
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay() - 1, 0, nonstopCommon.CommDefine.QuestType.QT_StageGoal );
	}

	public virtual void StageChangeScreenStartDone()
	{
		
	}

	public virtual void StageScreenChangeEndDone()
	{
	}

	/// <summary>
	/// Clears buffs only when the player has a buff manager, then resets skill cooldowns.
	/// </summary>
	protected void InitPlayerStageChange()
	{
		Player player = m_UnitManager.GetPlayer();

		if( player.GetBuffManager() != null )
			player.GetBuffManager().OnAllBuffClear();

		PlayerUnitInfo playerInfo = (PlayerUnitInfo)player.GetUnitInfo();
		playerInfo.InitSkillCoolTime();
	}

	protected virtual void OnPopupOpen( UIPopUp popupUI )
	{
		m_UnitManager.OnPause( true );
	}

	protected virtual void OnPopupClose( UIPopUp popupUI )
	{
		m_UnitManager.OnPause( false );
	}

	protected virtual void PlayerRevival()
	{
	}

	/// <summary>
	/// The subclass revival runs first, then the revival quest counts one, and the phase returns to
	/// Play.
	/// </summary>
	public void OnPlayerRevivalForContinue()
	{
		PlayerRevival();

		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( 1, 0, nonstopCommon.CommDefine.QuestType.QT_Revival );

		m_GameModePhase = GameModePhase.GMP_Play;
	}

	public virtual void OnUINotifyEnd()
	{
		PopUpManager.Instance.SetUsableAlram( true );
	}

	protected void StagePreLoadig()
	{
		// Units from the previous stage are removed before the new pools are filled.
		m_UnitManager.DelStageChangeUnit();

		int nPreResourceIndex = 0;

		// 스킬 이펙트 로드

		CSkillSlotInfo[] slotInfo = UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo();

		UnitySingleton<UnitMemPoolManager>.Instance.StartPreLoad();
		//////////////////////////////////////////////////////////////////
		// monster
		
		Dictionary<int, UnitMemPoolManager.stMonsterPreLoadingInfo>		dicStageMonsterPreLoadingList = UnitySingleton<UnitMemPoolManager>.Instance.GetStageMonsterPreLoadingList();
		// One preload call per monster entry, using its unit index and count.
		foreach( KeyValuePair<int, UnitMemPoolManager.stMonsterPreLoadingInfo> keyValuePair in dicStageMonsterPreLoadingList )
		{
			UnitMemPoolManager.stMonsterPreLoadingInfo unitPreLoadingInfo = keyValuePair.Value;
			UnitySingleton<UnitMemPoolManager>.Instance.CreateMonsterUnitPreResource( unitPreLoadingInfo.m_nUnitIndex, unitPreLoadingInfo.m_nCount );
		}
		UnitySingleton<UnitMemPoolManager>.Instance.EndPreLoad();

		//////////////////////////////////////////////////////////////////
		// effect
		UnitySingleton<EffectMemPoolManager>.Instance.StartPreLoad();

		// monster
		UnitySingleton<EffectMemPoolManager>.Instance.CreateCommonEffectPreResource();

		// slot skill
		for( int i = 0; i < slotInfo.Length; i++ )
			UnitySingleton<EffectMemPoolManager>.Instance.CreateSlotActiveSkillEffectPreResource( slotInfo[i] );

		// Each effect prefab listed by the unit pool is preloaded once, after the common and slot
		// skill effects.
		List<string>		arrayEffectPrefab = UnitySingleton<UnitMemPoolManager>.Instance.GetUnitPreResourceModelInfo();
		nPreResourceIndex = arrayEffectPrefab.Count;
		for( int i = 0; i < nPreResourceIndex; i++ )
			UnitySingleton<EffectMemPoolManager>.Instance.CreateEffectPreResource( arrayEffectPrefab[i], 1 );

		UnitySingleton<EffectMemPoolManager>.Instance.EndPreLoad();
	}

	/// <summary>
	/// Same as the effect half of StagePreLoadig, but only for the given unit's prefabs.
	/// </summary>
	protected void UnitPreLoadig( Unit unit )
	{
		UnitySingleton<EffectMemPoolManager>.Instance.StartPreLoad();

		List<string>		arrayEffectPrefab = UnitySingleton<UnitMemPoolManager>.Instance.GetUnitPreResourceModelInfo( unit );
		int cnt = arrayEffectPrefab.Count;
		for( int i = 0; i < cnt; i++ )
			UnitySingleton<EffectMemPoolManager>.Instance.CreateEffectPreResource( arrayEffectPrefab[i], 1 );

		UnitySingleton<EffectMemPoolManager>.Instance.EndPreLoad();
	}
}
