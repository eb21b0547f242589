/*
 * Runs one adventure stage: places the player, queues monsters one spawn group at a time, and
 * advances a phase state machine every frame through play, boss intro, boss clear, stage clear,
 * reward and warp. Create builds the player and the first monster group; Link_UIEvent must run
 * before Create, because creating the player binds its events to m_UIAdventureMode. Kills add game
 * points and grant exp, gold and item rewards; once the points reach the stage's clear point, the
 * stage either offers a boss button or clears at once. On a stage change, SetNextStageInfo records
 * the current and destination level info, and StageChangeScreenStartDone either loads the loading
 * scene or resets the stage in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using AvoEx;

public class AdventureMode : GameMode {
	
	/// <summary>
	/// Created in Link_UIEvent and also stored in the base m_UIMode; many handlers below
	/// dereference it without a null check.
	/// </summary>
	protected UIAdventureMode m_UIAdventureMode;

	protected Player m_Player;
	/// <summary>
	/// Zero-based index into the level's m_listSpawnGroup. A value of -1 means the group chain has
	/// ended: GetNextGroupIndex keeps returning -1 and SpawnMonster ignores it.
	/// </summary>
	protected int m_nSpawnGroupIndex;
	protected Spawn m_spawnPlayer;
	/// <summary>
	/// Spawns waiting to be created. SpawnMonster pushes them and UpdateSpawnMonster pops one per
	/// interval, so a group's spawns appear in reverse list order.
	/// </summary>
	protected Stack<Spawn> m_stackMonsterSpawn = new Stack<Spawn>();
	/// <summary>
	/// Per-slot spawn counters, indexed by a spawn's 1-based m_nUnitIndex minus one. SpawnMonster
	/// refills the list with zeros each time, one entry per element of the stage's enemy index
	/// array.
	/// </summary>
	protected List<int> m_listMonsterMaxCount = new List<int>();
	/// <summary>
	/// Seconds accumulated toward the next pop. SpawnMonster sets it to 30, so the first queued
	/// monster appears on the next update whenever the configured MonsterSpawnTime is 30 or less.
	/// </summary>
	protected float m_fSpawnTime;

	/// <summary>
	/// Sum of GetUnitGamePoint over killed monsters. CheckStageClear compares it against the
	/// stage's m_nClearPoint, and an in-place stage change resets it to 0.
	/// </summary>
	protected int m_nGamePoint;
	/// <summary>
	/// Seconds spent in the boss spawn phase; UpdateBossEffect hands control back to play once this
	/// reaches 4.
	/// </summary>
	protected float m_fStartWaitTime;

	/// <summary>
	/// Elapsed and required wait before a clear phase grants rewards: BossClear requires 6 seconds
	/// and StageClear requires 1.5.
	/// </summary>
	protected float m_fStageRewardWaitElapstedTime;
	protected float m_fStageRewardWaitTime;
	protected float m_fWarpTime;

	protected RewardManager m_RewardManager = new RewardManager();

	/// <summary>
	/// Reward objects reused for every gold drop. Each use overwrites m_nDataIndex and m_dCount
	/// before the object is passed to the UI.
	/// </summary>
	protected CItemBaseInfo m_rewardAddGold = new CItemBaseInfo();
	protected CItemBaseInfo m_rewardKillCountAddGold = new CItemBaseInfo();
	protected CItemBaseInfo m_rewardGoldDungeonAddGold = new CItemBaseInfo();

	/// <summary>
	/// Level info captured before (m_tempLevelInfo1) and after (m_tempLevelInfo2) SetNextStageInfo
	/// changes the stage. The two scene names decide between a scene load and an in-place reset.
	/// </summary>
	protected StageLevelInfo m_tempLevelInfo1;
	protected StageLevelInfo m_tempLevelInfo2;

	/// <summary>
	/// Set by StartBossBattle and cleared by BossClear, StageClear and an in-place stage change.
	/// While it is set, UpdateSpawn queues no new groups and CheckStageClear does nothing.
	/// </summary>
	protected bool m_bBossBattle;
	/// <summary>
	/// Set by the campsite and gold dungeon buttons. They choose the warp message and the
	/// destination stage in SetNextStageInfo.
	/// </summary>
	protected bool m_bCampsiteMove;
	protected bool m_bGoldDungeonMove;

	public AdventureMode( GamePlayManager ownerManager ) : base( ownerManager ) {
	
	}

	public override GAME_MODE_TYPE GetGameModeType() {
		return GAME_MODE_TYPE.GMT_ADVENTURE;
	}

	public override void Link_UIEvent( CameraManager cameraMgr ) {
		base.Link_UIEvent( cameraMgr );
		// On the first call the player does not exist yet, so the auto-skill toggle returns early.
		// Passing false for the speed item resets Time.timeScale to 1 without reading the null
		// item.
		OnToggleAutoSkill(false);
		OnToggleGameSpeedItem(null, false);

		m_UIAdventureMode = (UIAdventureMode) CreateUIMode("AdventureModeUI");
		m_UIAdventureMode.InitHUD( cameraMgr );
		// Binds every HUD button to its handler in this mode, including the boss challenge,
		// guardian spawn and despawn, potion, and the campsite and gold dungeon moves.
		m_UIAdventureMode.SetEvent( StartBossBattle, OnUseSkill, OnUseGuardianSkill, OnToggleAutoSkill, OnToggleGameSpeedItem, OnToggleHolyBulletItem, OnUsePotionItem, OnGoCampsite, SpawnPlayerGuardian, DespawnPlayerGuardian, OnRebirthStart, OnGoGoldDungeon );

		m_UIMode = m_UIAdventureMode;
		m_UIAdventureMode.ShowBossHP(false);
	}

	public override void Create() {
		base.Create();

		CreateData();
	}

	/// <summary>
	/// The player must be created first: CreatePlayer sets m_nSpawnGroupIndex to the start group,
	/// and the first monster group is chosen from the groups linked after it.
	/// </summary>
	protected virtual void CreateData() {
		// 플레이어 생성
		CreatePlayer();

		// 몬스터 생성
		m_nSpawnGroupIndex = GetNextGroupIndex();
		// A -1 index, meaning the start group has no next groups, leaves the spawn queue empty.
		SpawnMonster( m_nSpawnGroupIndex );

		// UI Init
		m_UIAdventureMode.InitPlayerUnit( m_Player );
		m_UIAdventureMode.InitPlayerUnitInfo( (PlayerUnitInfo)m_Player.GetUnitInfo(), GetGameModeType() );

		// Overridable hook that sets up the clear-point display. It is called again after every
		// monster kill and after each in-place stage change.
		SetStageClearGamePoint();
	}

	protected virtual void CreatePlayer() {
		// CreatePlayer writes m_nSpawnGroupIndex itself; the same value later serves as the base
		// for GetNextGroupIndex.
		m_nSpawnGroupIndex = GetStartGroupIndex();

		// 플레이어 스폰위치 구함
		m_spawnPlayer = GetPlayerStartSpawn( m_nSpawnGroupIndex );
		m_Player = m_UnitManager.CreatePlayer(m_spawnPlayer.m_vPos, Vector3.forward, UNIT_TYPE.UT_PLAYER);
		m_Player.SetAdventureMode( this );
		m_Player.SetEvent( m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, OnPlayerDead, m_UIAdventureMode.OnAddBuff, m_UIAdventureMode.OnSubBuff, m_UIAdventureMode.SetSkillWarningMessage );

		// Base-class hook, run both here and on each stage change.
		InitPlayerStageChange();

		m_UIAdventureMode.OnUnitGage( m_Player );
		// Applies the active buff items to the new player. StageChangeScreenStartDone repeats this
		// for a player who survived a stage change.
		UnitySingleton<PlayerGameInfo>.Instance.m_BuffItemManager.AddBuffItem(m_Player);
	}

	public override void Init( CameraManager camera ) {
		base.Init(camera);

		// Requires Create to have run; otherwise m_Player is null here.
		InitCamera(m_Player);
	}

	protected void InitCamera( Unit unitTarget ) {
		m_GameCamera.Init( unitTarget, new Vector3( 40.0f, -140.0f, 0.0f ), 18.0f, 0.5f );
	}

	protected virtual void SetStageClearGamePoint() {
	}

	/// <summary>
	/// Converts the stage's 1-based start group into a zero-based index. Zero, negative and
	/// out-of-range values fall back to a random group.
	/// </summary>
	protected int GetStartGroupIndex() {
		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();

		// 플레이어 시작 위치 설정
		if (stage.m_PlayerSpawnGroupIndex > 0 && stage.m_PlayerSpawnGroupIndex <= levelInfo.m_listSpawnGroup.Count) {
			// Example: m_PlayerSpawnGroupIndex 3 with 5 groups passes the range check and returns
			// index 2.
			return (stage.m_PlayerSpawnGroupIndex - 1);
		}
		
		// Fallback when the stage names no valid start group: any group, the last one included.
		return UnityEngine.Random.Range(0, levelInfo.m_listSpawnGroup.Count);
	}

	/// <summary>
	/// Clamps an index past the end to the last group, with an error log, and then picks one spawn
	/// point at random from that group.
	/// </summary>
	protected virtual Spawn GetPlayerStartSpawn( int nGroupIndex ) {
		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();

		if (nGroupIndex >= levelInfo.m_listSpawnGroup.Count) {
			Debug.LogError("플레이어 스폰 그룹 인덱스와 스폰그룹 수가 다르다. (groupIdex : " + nGroupIndex + ", spawnGroupCount : " + levelInfo.m_listSpawnGroup.Count + ")");
			nGroupIndex = levelInfo.m_listSpawnGroup.Count - 1;
		}

		return TelrariaFuntion.Random<Spawn>(levelInfo.m_listSpawnGroup [nGroupIndex].m_listSpawn.ToArray());
	}

	// 다음 스폰그룹 인덱스 구하기
	protected int GetNextGroupIndex() {
		// m_nSpawnGroupIndex가 -1이면 Spawn이 더이상없다.
		if (m_nSpawnGroupIndex == -1) {
			return -1;
		}

		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();

		// Any of the next indices; the count-0 case is rejected on the next check before the index
		// is used.
		int randomNextIndex = UnityEngine.Random.Range(0, levelInfo.m_listSpawnGroup[m_nSpawnGroupIndex].m_listNextIndex.Count);
		// Next Index가 0이면 끝나는 Map이다.
		if (levelInfo.m_listSpawnGroup[m_nSpawnGroupIndex].m_listNextIndex.Count == 0) {
			return -1;
		}

		// Example: next list [2, 4] gives randomNextIndex 0 or 1, which returns group index 1 or
		// 3.
		return levelInfo.m_listSpawnGroup[m_nSpawnGroupIndex].m_listNextIndex[randomNextIndex] - 1;
	}

	/// <summary>
	/// Returns null when there is no player or no guardian data. Otherwise it spawns the guardian
	/// at the player's current level, beside the player, with no death callback, and preloads its
	/// resources.
	/// </summary>
	protected Guardian SpawnPlayerGuardian( rtDataGuardian soulStoneItemInfo ) {
		Player player = m_UnitManager.GetPlayer();
		if (player == null || soulStoneItemInfo == null) {
			return null;
		}

		Vector3 dir, startPos;
		GetGuardianStartPosDir( player, out startPos, out dir );

		Guardian guardian = m_UnitManager.CreatePlayerGuardian( soulStoneItemInfo.Index, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), startPos, dir, player);
		guardian.SetEvent( m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, null);

		m_UIAdventureMode.OnUnitGage( guardian );
		UnitPreLoadig( guardian );

		return guardian;
	}

	/// <summary>
	/// Despawns only the first guardian whose unit index matches; any later match is left in place.
	/// </summary>
	protected void DespawnPlayerGuardian( int nGuardianIndex ) {
		for( int i=0; i<m_UnitManager.GetGuardians().Count; i++ ) {
			if (m_UnitManager.GetGuardians()[i].GetUnitInfo().GetUnitIndex() == nGuardianIndex) {
				m_UnitManager.GetGuardians()[i].OnDeSpawn();
				break;
			}
		}
	}

	/// <summary>
	/// Fills m_stackMonsterSpawn from one spawn group, skipping spawns whose slot is not in the
	/// stage's enemy list and spawns over the per-slot cap.
	/// </summary>
	protected virtual void SpawnMonster( int nSpawnGroupIndex ) {
		if (nSpawnGroupIndex == -1) {
			return;
		}
		// The counters restart for every group, so each group's cap is counted separately.
		m_listMonsterMaxCount.Clear();

		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();

		for (int i=0; i<stage.m_nArrayIndexEnemyIndex.Length; i++) {
			m_listMonsterMaxCount.Add(0);
		}

		if (nSpawnGroupIndex >= levelInfo.m_listSpawnGroup.Count) {
			Debug.LogError("스폰 그룹 인덱스와 스폰그룹 수가 다르다. (groupIdex : " + nSpawnGroupIndex + ", spawnGroupCount : " + levelInfo.m_listSpawnGroup.Count + ")");
			nSpawnGroupIndex = levelInfo.m_listSpawnGroup.Count - 1;
		}

		for (int i=0, count=levelInfo.m_listSpawnGroup[nSpawnGroupIndex].m_listSpawn.Count; i<count; i++) {
			// 스폰 그룹에 들어있는 몬스터를 생성
			Spawn stSpawn = levelInfo.m_listSpawnGroup[nSpawnGroupIndex].m_listSpawn[i];

			// 스폰이 가능한 몬스터 중에 없으면 패스
			if (stage.m_nArrayIndexEnemyIndex.Length < stSpawn.m_nUnitIndex) {
				continue;
			}

			// A slot is capped only when the stage has a spawn-count array long enough to cover
			// it. Example: a cap of 2 for slot 1 means the third slot-1 spawn in the group is
			// dropped.
			if (stage.m_ArrayEnemySpawnCount != null && stage.m_ArrayEnemySpawnCount.Length >= stSpawn.m_nUnitIndex) {
				int max = stage.m_ArrayEnemySpawnCount[stSpawn.m_nUnitIndex-1];
				if (m_listMonsterMaxCount[stSpawn.m_nUnitIndex-1] >= max) {
					continue;
				}
				m_listMonsterMaxCount[stSpawn.m_nUnitIndex-1]++;
			}

			m_stackMonsterSpawn.Push( stSpawn );
		}

		m_fSpawnTime = 30f;
	}

	protected virtual void CreateMonster( Spawn spawn ) {
		// Maps the spawn's 1-based slot to the stage's monster table index.
		int nMonsterIndex = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().m_nArrayIndexEnemyIndex[spawn.m_nUnitIndex - 1];
		CreateMonster(spawn, nMonsterIndex);
	}

	protected void CreateMonster( Spawn spawn, int nMonsterIndex ) {
		// Records the spawn index and routes deaths to OnMonsterDead, so these kills count toward
		// the game point.
		Monster monster = m_UnitManager.CreateMonster(nMonsterIndex, GetMonsterLevel(), spawn, null, false );
		monster.SetEvent( m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, OnMonsterDead );
		monster.SetSpawnIndex(spawn.m_nIndex);
		monster.SetAdventureMode(this);
		
		m_UIAdventureMode.OnUnitViewName( monster, GetMonsterNameColor(monster) );
		m_UIAdventureMode.OnUnitGage( monster );
	}

	public void CreateSpawnBuffMonster(Unit ownerUnit, int nMonsterIndex) {
		// The facing direction is rotated by 90 to 270 degrees about the up axis, which places the
		// new monster 2 units away, to the side of or behind the owner; 180 degrees is directly
		// behind.
		float angle = UnityEngine.Random.Range(90f, 270f);
		Vector3 randDir = Quaternion.AngleAxis(angle, Vector3.up) * ownerUnit.GetDirection();
		Vector3 pos = ownerUnit.GetPosition() + (randDir * 2f);

		Monster monster = m_UnitManager.CreateMonster(nMonsterIndex, GetMonsterLevel(), pos, ownerUnit.GetDirection(), null, false);
		// Summoned monsters use OnMonsterDead as well, so killing them adds game points and
		// rewards like a regular spawn.
		monster.SetEvent(m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, OnMonsterDead);
		monster.SetAdventureMode(this);

		m_UIAdventureMode.OnUnitViewName(monster, GetMonsterNameColor(monster));
		m_UIAdventureMode.OnUnitGage(monster);
	}

	/// <summary>
	/// Moves m_nSpawnGroupIndex to the next group and places the boss at the average position of
	/// that group's spawn points, facing the player.
	/// </summary>
	protected void CreateBoss() {
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();

		// 넥스트 그룹 인덱스로 설정
		m_nSpawnGroupIndex = GetNextGroupIndex();

		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		Vector3 vCenter = Vector3.zero;
		int nSpawnCount = levelInfo.m_listSpawnGroup[m_nSpawnGroupIndex].m_listSpawn.Count;
		for (int i = 0; i < nSpawnCount; i++) {
			vCenter += levelInfo.m_listSpawnGroup[m_nSpawnGroupIndex].m_listSpawn[i].m_vPos;
		}
		// Example: spawn points (0,0,0) and (4,0,2) give a boss position of (2,0,1).
		vCenter /= nSpawnCount;

		Vector3 dir = (m_Player.GetPosition() - vCenter).normalized;
		Monster monster = m_UnitManager.CreateMonster(stage.m_nIndexBoss, GetMonsterLevel(), vCenter, dir, null, true );
		monster.SetEvent( m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, OnBossDead );
		monster.SetAdventureMode(this);
		
		m_UIAdventureMode.OnUnitViewName( monster, GetMonsterNameColor(monster) );
		m_UIAdventureMode.OnUnitGage( monster );
		// Sends the boss's starting HP to the gauge so the boss HP bar starts filled.
		m_UIAdventureMode.OnUnitHpGage( monster, monster.GetUnitInfo().GetCurHp(), monster.GetUnitInfo().GetMaxHp() );
	}

	/// <summary>
	/// Places each non-zero troop entry 3 units from the boss center, using a slot-based round
	/// direction relative to the boss's facing. Zero entries are skipped but still use up their
	/// slot.
	/// </summary>
	protected void CreateBossTroopMonster() {
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();
		if (stage.m_nArrayBossTroopEnemyIndex == null) {
			return;
		}
		// Example: 4 entries give nHalf 2, so direction slots 2 to 5 are used out of 8.
		int nHalf = stage.m_nArrayBossTroopEnemyIndex.Length / 2;
		for (int i=0; i < stage.m_nArrayBossTroopEnemyIndex.Length; i++) {
			if (stage.m_nArrayBossTroopEnemyIndex[i] == 0) {
				continue;
			}
			Vector3 dir = TelrariaFuntion.GetRoundDirection(i+nHalf, (stage.m_nArrayBossTroopEnemyIndex.Length * 2), m_UnitManager.GetBossDir());
			Vector3 pos = m_UnitManager.GetBossCenter() + (dir * 3f);

			Monster monster = m_UnitManager.CreateMonster(stage.m_nArrayBossTroopEnemyIndex[i], GetMonsterLevel(), pos, m_UnitManager.GetBossDir(), m_UnitManager.GetBossFirst(), false);
			// OnBossTroopDead is empty in this class, so troop kills add no game point, reward or
			// kill count here.
			monster.SetEvent( m_UIAdventureMode.OnUnitDamaged, m_UIAdventureMode.OnUnitHeal, m_UIAdventureMode.OnUnitHpGage, OnBossTroopDead );
			monster.SetAdventureMode(this);
			
			m_UIAdventureMode.OnUnitViewName( monster, GetMonsterNameColor(monster) );
			m_UIAdventureMode.OnUnitGage( monster );
			m_UIAdventureMode.OnUnitHpGage( monster, monster.GetUnitInfo().GetCurHp(), monster.GetUnitInfo().GetMaxHp() );
		}
	}

	public CloneOneSelf CreateClone(Unit master, int nIndex) {
		// Uses the same side-or-behind placement as CreateSpawnBuffMonster, but binds no damage or
		// death events to the clone.
		float angle = UnityEngine.Random.Range(90f, 270f);
		Vector3 randDir = Quaternion.AngleAxis(angle, Vector3.up) * master.GetDirection();
		Vector3 pos = master.GetPosition() + (randDir * 2f);

		CloneOneSelf monster = m_UnitManager.CreateClone(nIndex, pos, master.GetDirection(), master);
		monster.SetAdventureMode(this);

		return monster;
	}

	protected virtual Color GetMonsterNameColor(Unit unit) {
		return unit.GetUnitInfo().GetUnitNameColor();
	}
	
	/// <summary>
	/// Every monster, boss and troop uses the current stage's level; subclasses may override this.
	/// </summary>
	protected virtual int GetMonsterLevel() {
		return UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().m_nStageLevel;
	}

	/// <summary>
	/// Runs the handler for the current phase, then always runs spawn popping, the HP warning and
	/// the buff item update. Phases without a branch, such as the reward, revival and stage-change
	/// phases, get only this common work.
	/// </summary>
	public override void OnUpdate() {
		base.OnUpdate();

		if (m_GameModePhase == GameModePhase.GMP_Play) {
			UpdateSpawn();
		} else if (m_GameModePhase == GameModePhase.GMP_PlayerDead) {
			UpdateDirectPlayerDead();
		} else if (m_GameModePhase == GameModePhase.GMP_BossAutoSpawn) {
			UpdateBossAutoSpawn();
		} else if (m_GameModePhase == GameModePhase.GMP_BossSpawn) {
			UpdateBossEffect();
		} else if (m_GameModePhase == GameModePhase.GMP_BossClear) {
			UpdateBossClear();
		} else if (m_GameModePhase == GameModePhase.GMP_StageClear) {
			UpdateStageClear();
		} else if (m_GameModePhase == GameModePhase.GMP_Warp) {
			UpdateStageWarp();
		}

		UpdateSpawnMonster();
		UpdatePlayerHpWarnning();
		UnitySingleton<PlayerGameInfo>.Instance.m_BuffItemManager.OnUpdate();
	}

	/// <summary>
	/// A new group is queued only outside a boss battle, with an empty queue and no active living
	/// monster. At the end of the chain SpawnMonster receives -1, so this check repeats every frame
	/// without effect.
	/// </summary>
	protected virtual void UpdateSpawn() {
		if (m_bBossBattle || m_stackMonsterSpawn.Count > 0) {
			return;
		}
		int count = m_UnitManager.GetMonsters().Count;
		for (int i=0; i<count; i++) {
			Unit unit = m_UnitManager.GetMonsters()[i];
			if (unit.m_bActive && !unit.IsDead()) {
				return;
			}
		}

		m_nSpawnGroupIndex = GetNextGroupIndex();
		SpawnMonster(m_nSpawnGroupIndex);
	}

	/// <summary>
	/// The timer pauses with the unit manager. It uses Time.deltaTime, so the speed item's
	/// timeScale also speeds up spawning.
	/// </summary>
	private void UpdateSpawnMonster() {
		if (m_stackMonsterSpawn.Count == 0 || m_UnitManager.GetPause()) {
			return;

		}
		m_fSpawnTime += Time.deltaTime;
		// Example: with MonsterSpawnTime 0.5 and 4 spawns queued, the first appears at once (the
		// timer starts at 30) and the rest appear every 0.5 seconds.
		if (m_fSpawnTime < NonStopDataManager.GetMethod().GetKeyValue("MonsterSpawnTime").m_dValue) {
			return;
		}

		Spawn spawn = m_stackMonsterSpawn.Pop();
		CreateMonster(spawn);

		m_fSpawnTime = 0.0f;
	}

	protected virtual void UpdateBossAutoSpawn() {
		// StartBossBattle returns immediately once m_bBossBattle is set, so repeated calls in this
		// phase do nothing after the first.
		StartBossBattle();
	}

	protected virtual void UpdateBossEffect() {
		if (!m_bBossBattle) {
			return;
		}

		m_fStartWaitTime += Time.deltaTime;
		// After 4 seconds the camera returns to the player and skills are re-enabled;
		// StartBossEffect had disabled them.
		if (m_fStartWaitTime >= 4.0f) {
			InitCamera(m_Player);
			m_GameModePhase = GameModePhase.GMP_Play;

			m_UIAdventureMode.OnSkillEnable(true);
		}
	}

	private void UpdatePlayerHpWarnning() {
		float hpRate = m_Player.GetUnitHpRate();
		// Example: an HP rate of 0.29 shows the warning unless the player is dead.
		m_UIAdventureMode.ShowWarnning(hpRate < 0.3f && !m_bPlayerDead);
	}

	private void UpdateBossClear() {
		m_fStageRewardWaitElapstedTime += Time.deltaTime;
		if (m_fStageRewardWaitElapstedTime < m_fStageRewardWaitTime) {
			return;
		}

		// Rewards wait until no alarm popup (such as a level-up alarm) is open or queued, so the
		// reward UI does not stack on top of it.
		if (IsOpenAlramUI()) {
			return;
		}

		BossClearReward();
		m_GameModePhase = GameModePhase.GMP_BossReward;
	}

	private void UpdateStageClear() {
		m_fStageRewardWaitElapstedTime += Time.deltaTime;
		if (m_fStageRewardWaitElapstedTime < m_fStageRewardWaitTime) {
			return;
		}

		if (IsOpenAlramUI()) {
			return;
		}

		// The phase is set before StageReward because StageReward can finish at once and call
		// StartStageWarp, whose GMP_Warp phase must not be overwritten.
		m_GameModePhase = GameModePhase.GMP_StageReward;
		StageReward();
	}

	protected virtual void UpdateStageWarp() {
	}

	/// <summary>
	/// Campsite takes priority over gold dungeon. An empty string tells ShowStageStartName to show
	/// the day count and stage name instead.
	/// </summary>
	protected virtual string GetWarpMessage() {
		if (m_bCampsiteMove) {
			return NonStopDataManager.ToLocalize("$strKey_UI_Moving");
		} else if (m_bGoldDungeonMove) {
			return NonStopDataManager.ToLocalize("$strKey_UI_GoldDungeon");
		}
		return string.Empty;
	}

	protected virtual Color GetWarpColor() {
		return Color.black;
	}

	// UI Event
	protected void OnUseSkill(int nSlotIndex) {
		CSkillSlotInfo skillSlotInfo = UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo(nSlotIndex);
		if (skillSlotInfo == null) {
			return;
		}

		// Quest progress counts only when the player actually fired the skill.
		bool isUseSkill = m_Player.UseActiveSkill(skillSlotInfo.m_nSelectRuneIndex);
		if (isUseSkill) {
			UnitySingleton<QuestManager>.Instance.SetQuestFullFill(1, skillSlotInfo.m_nSkillIndex,CommDefine.QuestType.QT_SkillUse);
		}
	}

	void OnUseGuardianSkill(int nGuardianIndex) {
		// Unlike DespawnPlayerGuardian, this loop keeps going and triggers every guardian with the
		// matching index.
		for( int i=0; i<m_UnitManager.GetGuardians().Count; i++ ) {
			if (m_UnitManager.GetGuardians()[i].GetUnitInfo().GetUnitIndex() == nGuardianIndex) {
				((Guardian)m_UnitManager.GetGuardians()[i]).UseActiveSkill();
			}
		}
	}

	private void OnToggleAutoSkill(bool bUseToggle) {
		if (m_Player == null) {
			return;
		}

		m_Player.SetUseAutoActiveSkill(bUseToggle);
	}

	private void OnToggleGameSpeedItem(GameItemInfo itemInfo, bool bUseToggle) {
		if (bUseToggle) {
			// The item value becomes the global time scale, which affects every deltaTime-based
			// timer here, such as the spawn interval and the boss and reward waits.
			Time.timeScale = itemInfo.GetItemValue();
		} else {
			Time.timeScale = 1f;
		}
	}

	private void OnToggleHolyBulletItem(GameItemInfo itemInfo, bool bUseToggle) {
		UseItem( itemInfo, bUseToggle );
	}

	private void OnUsePotionItem(GameItemInfo itemInfo) {
		if (m_Player == null) {
			return;
		}
		double playerHp = m_Player.GetUnitInfo().GetCurHp();
		double playerMaxHp = m_Player.GetUnitInfo().GetMaxHp();
		if (playerHp >= playerMaxHp) {
			return;
		}

		// The heal is a fraction of max HP; for example, item value 0.3 with max HP 1000 heals
		// 300. At full HP the potion is not used or consumed.
		m_Player.OnHeal(playerMaxHp * itemInfo.GetItemValue(), "FX_Heal");

		// 포션 사용
		itemInfo.AddCount(-1f);
	}

	protected virtual void OnPlayerDead( Unit unit, HitInfo hitInfo ) {
		m_bPlayerDead = true;
		// UpdateDirectPlayerDead then waits for the death animation before the death effect plays.
		m_GameModePhase = GameModePhase.GMP_PlayerDead;

		UnitySingleton<AudioManager>.Instance.StopBGM(true);

		m_getGamePlayManager.m_GameCamera.StartDeadCameraEffect();
	}

	// 몬스터 죽음
	protected virtual void OnMonsterDead( Unit unit, HitInfo hitInfo ) {
		// Order matters: the points and the clear-point hook are updated before CheckStageClear
		// runs last.
		m_nGamePoint += unit.GetUnitInfo().GetUnitGamePoint();
		AddMonsterKillCount(unit);

		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(unit, 1, CommDefine.QuestType.QT_MonsterKill);
		SetStageClearGamePoint();
		MonsterReward(unit, hitInfo);
		CheckStageClear();
	}

	protected virtual void OnBossDead( Unit unit, HitInfo hitInfo ) {
		// Every boss pays exp and gold on death, but only the death of the last living boss clears
		// the remaining monsters and ends the fight.
		BossReward( unit, hitInfo );
		AddMonsterKillCount(unit);

		int count = m_UnitManager.GetBoss().Count;
		for (int i=0; i<count; i++) {
			if (!m_UnitManager.GetBoss()[i].IsDead()) {
				return;
			}
		}

		// 몬스터도 다 사라지게
		m_getGamePlayManager.BossDeadEffect();

		count = m_UnitManager.GetMonsters().Count;
		for (int i=0; i<count; i++) {
			m_UnitManager.HideUnit(m_UnitManager.GetMonsters()[i]);
		}

		// The kill quest and BossClear run once, for the final boss, after all the other bosses
		// have died.
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(unit, 1, CommDefine.QuestType.QT_MonsterKill);
		BossClear();
	}

	protected virtual void OnBossTroopDead( Unit unit, HitInfo hitInfo ) {
		
	}
	
	// 스테이지 보상 체크 끝나면 호출
	protected virtual void OnStageRewardCheckDone() {
		StartStageWarp();
	}

	// 거점으로 이동
	protected void OnGoCampsite() {
		// Campsite moves are ignored while the player is dead. The gold dungeon move checks only
		// its own flag.
		if (m_bCampsiteMove || m_bPlayerDead) {
			return;
		}

		m_bCampsiteMove = true;
		InitCamera(m_Player);
		InitAllUnitState(false);
		StartStageWarp();
	}

	protected void OnGoGoldDungeon() {
		if (m_bGoldDungeonMove) {
			return;
		}

		m_bGoldDungeonMove = true;
		InitCamera(m_Player);
		InitAllUnitState(false);
		StartStageWarp();
	}

	protected virtual void OnRebirthStart() {
	}

	protected override void PlayerRevival() {
		// 부활
		Player player = m_UnitManager.GetPlayer();
		if (player == null) {
			return;
		}
		// Revives the player, refreshes the gauge, clears the dead flag, reactivates the unit and
		// ends the death camera effect.
		player.OnRevival();
		m_UIAdventureMode.OnUnitGage(player);
		m_bPlayerDead = false;

		m_UnitManager.RevivalUnit(player);

		m_getGamePlayManager.m_GameCamera.EndDeadCameraEffect();
	}

	protected void MonsterReward( Unit unit, HitInfo hitInfo ) {
		// 경험치
		ExpReward(unit);

		// 골드
		GoldReward(unit, hitInfo);

		// 아이템
		MonsterItemReward(unit);
	}

	protected virtual void MonsterItemReward(Unit unit) {
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();

		if (stage != null) {
			MonsterItemReward(unit, stage.m_UnitRewardGroupIndex, stage.m_UnitRewardRate, 1);
		}
	}

	protected void MonsterItemReward(Unit unit, int nUnitRewardGroupIndex, float fUnitRewardRate, int nUnitRewardCount, rtDataEnum.TABLE eRewardTable = rtDataEnum.TABLE.UnitReward) {
		// The rate is a percentage. Example: fUnitRewardRate 25 drops items on roughly a quarter
		// of kills, and a rate of 0 never drops.
		float rewardRate = UnityEngine.Random.Range(0f, 100f);
		if (rewardRate < fUnitRewardRate) {
			List<CItemBaseInfo> listReward = new List<CItemBaseInfo>();
			RewardManager.CalReward(eRewardTable, nUnitRewardGroupIndex, nUnitRewardCount, ref listReward);

			int rewardCount = listReward.Count;
			for (int i=0; i<rewardCount; i++) {
				rtDataItem rewardRefData = m_UIAdventureMode.AddRewardItem(listReward[i], unit, unit.GetPosition());
				// An equipment drop refreshes the player's title from the shared title table.
				if (rewardRefData != null && rewardRefData.m_itemType == CommDefine.ITEM_TYPE.IT_EQUIP && m_Player != null) {
					PlayerUnitInfo playerInfo = (PlayerUnitInfo)m_Player.GetUnitInfo();
					playerInfo.SetTitleItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicTitleName);
				}
			}
		}
	}

	protected void BossReward( Unit unit, HitInfo hitInfo ) {
		ExpReward(unit);
		GoldReward(unit, hitInfo);
	}

	protected void ExpReward(Unit unit, bool bAddExp = true) {
		// The first call adds the kill's exp; recursive calls pass false and only check for
		// another level-up.
		bool bLevelUp = bAddExp ? UnitySingleton<PlayerGameInfo>.Instance.AddExp(unit.GetUnitInfo().GetUnitRewardExpRate()) : UnitySingleton<PlayerGameInfo>.Instance.CheckExpLevelUp();
		if (bLevelUp) {
			stAlramData alarmData = AlramData.CreateAlramLevelUpData( UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), 0, UnitySingleton<ContentsManager>.Instance.OnLevelUpReward );
			PopUpManager.Instance.OpenAlramUI( alarmData );

			Player player = m_UnitManager.GetPlayer();
			if (player != null) {
				player.OnLevelUp( UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() );
			}
			m_UIAdventureMode.UpdateGoods();
			// 레벨업 업적 증가
			rtDataAchievement stAchievement = UnitySingleton<QuestManager>.Instance.GetLevelUpAchievement(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel());
			if (stAchievement != null) {
				UnitySingleton<SocialManager>.Instance.SendAchievementCount(GlobalFuntion.GetAchievementIDByPlatform(stAchievement), 100);
			}
		}

		// Updates level-up achievement progress toward the next level using the current exp rate.
		UnitySingleton<QuestManager>.Instance.SetLevelUpAchievement(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() + 1, UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate());
		m_UIAdventureMode.UpdateEXP();

		// A single kill can add more than one level's worth of experience. The recursion takes
		// the next level-up without adding the kill's experience again, while the experience rate
		// stays above 1, so several level-ups can come from one kill.
		if (UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate() > 1f) {
			ExpReward(unit, false);
		}
	}

	protected void GoldReward(Unit unit, HitInfo hitInfo) {
		// 골드
		double gold = 0;
		// The attacker's gold bonus counts only if the attacker exists, is alive and is active.
		if (hitInfo.unitAttacker != null && !hitInfo.unitAttacker.IsDead() && hitInfo.unitAttacker.m_bActive ) {
			gold = hitInfo.unitAttacker.GetUnitInfo().GetAbilityGoldGainUpValue();
		}
		// Example: reward gold 157 with a bonus of 0.5 gives 235.5, which truncates to 235.
		// OnGetGold runs even when the result is 0.
		double rewardGold = System.Math.Truncate( unit.GetUnitInfo().GetUnitRewardGold() * (1d + gold) );
		m_UIAdventureMode.OnGetGold( unit, rewardGold );
		if (rewardGold > 0) {
			ItemInfo itemGold = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(CommDefine.GOODS_TYPE.GT_GOLD);
			m_rewardAddGold.m_nDataIndex = itemGold.GetItemIndex();
			m_rewardAddGold.m_dCount = rewardGold;
			m_UIAdventureMode.AddRewardItem(m_rewardAddGold, unit, unit.GetPosition());
		}

		// When AddKillCount returns false, the kill-count streak is settled through CalKillCount.
		if (!m_RewardManager.AddKillCount( hitInfo )) {
			CalKillCount();
		}
	}

	public void GoldReward(Unit unit, float fGoldUpRate) {
		// Gold comes from the level-based table instead of the unit's own reward; a result of 0
		// grants and shows nothing.
		double rewardGold = RewardManager.GetMonsterRewardGold(GetMonsterLevel(), fGoldUpRate);
		if (rewardGold == 0) {
			return;
		}

		m_UIAdventureMode.OnGetGold( unit, rewardGold );
		ItemInfo itemGold = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(CommDefine.GOODS_TYPE.GT_GOLD);
		m_rewardAddGold.m_nDataIndex = itemGold.GetItemIndex();
		m_rewardAddGold.m_dCount = rewardGold;
		m_UIAdventureMode.AddRewardItem(m_rewardAddGold, unit, unit.GetPosition());
	}

	protected virtual void BossClearReward() {
		StageClear();
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(1, 0, CommDefine.QuestType.QT_StageClear);
	}

	protected virtual void StageReward() {
		rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();
		// A stage with no reward group goes straight to the warp.
		if (stage == null || stage.m_StageRewardGroupIndex == 0) {
			OnStageRewardCheckDone();
			return;
		}

		List<CItemBaseInfo> listReward = new List<CItemBaseInfo>();
		RewardManager.CalReward(rtDataEnum.TABLE.StageReward, stage.m_StageRewardGroupIndex, stage.m_StageRewardMaxCount, ref listReward);
		UnitySingleton<PlayerGameInfo>.Instance.SetUnconfirmedRewardInfo(listReward);

		// The reward box calls SaveRewardItemInfo when it is done, which continues to
		// OnStageRewardCheckDone and the warp.
		UIRewardBox uiRewardBox = (UIRewardBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_REWARD_BOX, false);
		uiRewardBox.Init( m_UIAdventureMode.OnRewardBoxOpen, SaveRewardItemInfo );
		uiRewardBox.SetInfo( UnitySingleton<PlayerGameInfo>.Instance.GetUnconfirmedRewardInfo() );
		uiRewardBox.ShowClearEffect();
	}

	protected bool IsOpenAlramUI() {
		return PopUpManager.Instance.GetOpenAlramUI() != null || PopUpManager.Instance.GetReserveAlramUICount() > 0;
	}

	protected void SaveRewardItemInfo(List<CItemBaseInfo> listReward) {
		m_UIAdventureMode.UpdateUnconfirmedReward();

		OnStageRewardCheckDone();
	}
	
	public void StartKillCount(int nSkillIndex) {
		m_RewardManager.StartKillCount(nSkillIndex);
	}

	public void CalKillCount() {
		rtDataKillCountReward stKillCountReward = null;
		double gold = 0f;
		m_RewardManager.CalKillCount(GetMonsterLevel(), ref stKillCountReward, ref gold );
		// The kill-count banner and gold appear only when a reward row is found and the gold is
		// positive.
		if (stKillCountReward != null && gold > 0) {
			ItemInfo itemGold = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(CommDefine.GOODS_TYPE.GT_GOLD);
			m_rewardKillCountAddGold.m_nDataIndex = itemGold.GetItemIndex();
			m_rewardKillCountAddGold.m_dCount = gold;
			Vector3 vEffectPos = m_UIAdventureMode.ShowKillCount(stKillCountReward.m_KillCount, gold, NonStopDataManager.ToLocalize(stKillCountReward.m_TitleName));
			m_UIAdventureMode.AddGoldRewardItem(m_rewardKillCountAddGold, vEffectPos);
		}
	}

	protected virtual void AddMonsterKillCount(Unit unit) {
		// When PlayerGameInfo reports a counted kill, a single gold pickup is shown, and its
		// collection adds gold dungeon open points.
		if (UnitySingleton<PlayerGameInfo>.Instance.AddMonsterKillCount()) {
			ItemInfo itemGold = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(CommDefine.GOODS_TYPE.GT_GOLD);
			m_rewardGoldDungeonAddGold.m_nDataIndex = itemGold.GetItemIndex();
			m_rewardGoldDungeonAddGold.m_dCount = 1.0;
			m_UIAdventureMode.ShowGetGoldForGoldDungeon(m_rewardGoldDungeonAddGold, unit.GetPosition(), UnitySingleton<PlayerGameInfo>.Instance.AddGoldDungeonOpenPoint);
		}
	}

	protected virtual void CheckStageClear() {
		if (m_bBossBattle) {
			return;
		}

		// Once the threshold is reached, each further kill shows the boss button again, with a
		// difficulty level computed for the current player.
		if (m_nGamePoint >= UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().m_nClearPoint) {
			rtDataStage stage = UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData();
			if (stage.m_nIndexBoss > 0) {
				// 보스 전투로 넘어감
				rtDataEnemy bossData = (rtDataEnemy)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Enemy, stage.m_nIndexBoss);
				m_UIAdventureMode.ShowBossBtn(true, GetBossLevelOfDifficulty(bossData, GetMonsterLevel()));
			} else {
				StageClear();
				UnitySingleton<QuestManager>.Instance.SetQuestFullFill(1, 0, CommDefine.QuestType.QT_StageClear);

				m_Player.OnWin();
			}
		}
	}

	protected void BossClear() {
		m_bBossBattle = false;
		InitAllUnitState(true);
		m_Player.OnWin();

		m_fStageRewardWaitElapstedTime = 0f;
		// The boss clear waits 6 seconds and resets units with true; StageClear waits 1.5 seconds
		// and resets them with false.
		m_fStageRewardWaitTime = 6f;
		m_GameModePhase = GameModePhase.GMP_BossClear;
		BlockScreen();

		UnitySingleton<AudioManager>.Instance.StopBGM();
		UnitySingleton<AudioManager>.Instance.SoundPlay("BGM_battle_victory");
	}

	protected void StageClear() {
		m_bBossBattle = false;
		InitAllUnitState(false);

		m_fStageRewardWaitElapstedTime = 0f;
		m_fStageRewardWaitTime = 1.5f;
		m_GameModePhase = GameModePhase.GMP_StageClear;
		BlockScreen();
	}

	public override void StartStageWarp() {
		m_GameModePhase = GameModePhase.GMP_Warp;

		m_getGamePlayManager.StartStageWarp();
	}

	public override void SetNextStageInfo() {
		
		// Both fields start as the current level. If the player is dead and no move was chosen,
		// m_tempLevelInfo2 stays the same, so the same stage is replayed.
		m_tempLevelInfo1 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		m_tempLevelInfo2 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		if (m_bCampsiteMove) {
			// 거점으로 가기
			UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(1001);
			m_tempLevelInfo2 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		} else if (m_bGoldDungeonMove) {
			// 골드 던전 가기
			UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(UnitySingleton<ContentsManager>.Instance.GetGoldDungeonIndex());
			m_tempLevelInfo2 = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		} else if (!m_bPlayerDead) {
			m_tempLevelInfo2 = SetNextStage();
		}
	}

	public override void StageChangeScreenStartDone() {
		m_GameModePhase = GameModePhase.GMP_ChageStage;
		InitPlayerStageChange();
		UnitySingleton<PlayerGameInfo>.Instance.InitGoldDungeonStage();

		// A different scene, or any gold dungeon move, goes through the loading scene. Otherwise
		// the stage is reset in place, reusing the loaded scene.
		if (m_tempLevelInfo2.m_strSceneName != m_tempLevelInfo1.m_strSceneName || m_bGoldDungeonMove) {
			SceneManager.LoadScene( "02_Loading_InGame" );
		} else {
			UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);

			// 스테이지 리소스 프리로딩
			StagePreLoadig();

			// 다음 시작 위치 구하기
			m_nSpawnGroupIndex = GetStartGroupIndex();
			// 플레이어 스폰위치 구함
			m_spawnPlayer = GetPlayerStartSpawn( m_nSpawnGroupIndex );

			// Units are placed but left inactive here; StageScreenChangeEndDone activates them
			// after the screen transition.
			SetStageChangeStartPosition(false);
			Debug.Log("스테이지 체인지!!!! " + UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().Index);

			m_nGamePoint = 0;
			SetStageClearGamePoint();

			// HP회복
			m_Player.GetUnitInfo().AddHp(m_Player.GetUnitInfo().GetMaxHp());
			m_UIAdventureMode.OnUnitHpGage(m_Player, m_Player.GetUnitInfo().GetCurHp(), m_Player.GetUnitInfo().GetMaxHp());

			m_bBossBattle = false;
			m_UIAdventureMode.ShowBossBtn(false, 1);
			m_UIAdventureMode.ShowBossHP(false);

			// 플레이어 부활
			if (m_bPlayerDead) {
				PlayerRevival();
			}

			// 스테이지 변경되면서 플레이어가 죽지 않을 수 도 있으니까.
			UnitySingleton<PlayerGameInfo>.Instance.m_BuffItemManager.AddBuffItem(m_Player);

			PlayMainBGM(0.5f);

			m_getGamePlayManager.StageScrrenChangeEnd(1.5f);
			m_getGamePlayManager.m_GameCamera.EndDeadCameraEffect();
		}
	}

	protected virtual StageLevelInfo SetNextStage() {
		UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().linkInstanceStageNext.GetData());
		return Singleton<LevelInfoManager>.Instance.GetLevelInfo();
	}

	/// <summary>
	/// Moves the player to m_spawnPlayer and places each guardian beside the player, with its
	/// position computed separately.
	/// </summary>
	protected void SetStageChangeStartPosition(bool bActive) {
		Player player = m_UnitManager.GetPlayer();

		m_UnitManager.ActiveUnit( player, bActive, m_spawnPlayer.m_vPos, Vector3.forward );
		if (bActive) {
			m_UIAdventureMode.OnUnitGage(player);
		}

		int count = m_UnitManager.GetGuardians().Count;
		for( int i=0; i<count; i++ ) {
			Vector3 dir, startPos;
			GetGuardianStartPosDir( player, out startPos, out dir );
			m_UnitManager.ActiveUnit( m_UnitManager.GetGuardians()[i], bActive, startPos, dir );
		}
	}

	public override void StageScreenChangeEndDone() {
		m_fStartWaitTime = 0f;
		StartStageReady();
		SetStageChangeStartPosition(true);

		ShowWarpEffect();
	}

	/// <summary>
	/// Estimates the boss attack at this level, minus the player's defence, as a fraction of the
	/// player's max HP. The highest threshold from 5 down to 1 that the fraction reaches wins.
	/// </summary>
	protected int GetBossLevelOfDifficulty( rtDataEnemy bossData, int nLevel ) {
		// 몬스터 방어력을 제외한 공격력을 체력으로 계산
		double monsterAtk = GlobalFuntion.CalAbility( nLevel, NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyAttackMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyAttackUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyAttackUpValueRatePerLevel").m_dValue );
		monsterAtk *= bossData.m_AttackApplyRate;
		double monsterAtkWithoutDef = monsterAtk - m_Player.GetUnitInfo().GetDefenceValue();
		double bossEstimateMonsterCount = monsterAtkWithoutDef / m_Player.GetUnitInfo().GetMaxHp();
		for (int i=5; i >= 1; i--) {
			if (bossEstimateMonsterCount >= NonStopDataManager.GetMethod().GetKeyValue("BossLevelOfDifficulty_"+i).m_dValue) {
				return i;
			}
		}
		// Example: a fraction of 0.5 against thresholds of 0.4 for level 3 and 0.6 for level 4
		// returns 3; reaching no threshold returns 1.
		return 1;
	}

	// 보스 도전
	public virtual void StartBossBattle() {
		if (m_bBossBattle) {
			return;
		}

		// The flag is set before the active-boss check, so a second call returns early even if
		// this one stopped because a boss was already active.
		m_bBossBattle = true;

		// 보스 몬스터 존재 체크
		int count = m_UnitManager.GetBoss().Count;
		for (int i=0; i<count; i++) {
			if (m_UnitManager.GetBoss()[i].m_bActive) {
				return;
			}
		}

		// 몬스터 전부 숨기기
		count = m_UnitManager.GetMonsters().Count;
		for (int i=0; i<count; i++) {
			m_UnitManager.HideUnit(m_UnitManager.GetMonsters()[i]);
		}

		m_UIAdventureMode.ShowBossBtn(false, 1);
		m_UIAdventureMode.ShowBossHP(true);

		// 보스 몬스터 생성
		m_UnitManager.GetPlayer().InitState();
		// CreateBoss must run before CreateBossTroopMonster, because the troops are placed around
		// the boss's center and facing.
		CreateBoss();
		CreateBossTroopMonster();
		StartBossEffect();
	}

	protected void StartBossEffect() {
		// The camera follows the boss and skills are disabled until UpdateBossEffect hands control
		// back after 4 seconds.
		m_GameModePhase = GameModePhase.GMP_BossSpawn;
		Unit boss = m_UnitManager.GetBossFirst();
		EffectManager.AddEffectInPool("FX_boss_spawn2", boss.GetPosition(), Vector3.forward);
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_bossspawn");
		m_GameCamera.ChangeTarget(boss);
		m_UIAdventureMode.OnSkillEnable(false);
		PlayBossBGM(0.5f);
	}

	private void UpdateDirectPlayerDead() {
		// 플레이어가 죽는 애니메이션이 끝나려면 처리하지 않는다.
		if (m_Player.IsPlayingDeadAnimation()) {
			return;
		}

		// Passes whether the player died during a boss battle to the manager's death effect, then
		// waits in the revival phase.
		m_getGamePlayManager.PlayerDeadEffect(m_bBossBattle);
		m_GameModePhase = GameModePhase.GMP_PlayerRevival;
	}

	public override float GetChangeScreenFadeTime() {
		if (!m_bPlayerDead) {
			return 1.5f;
		}
		// The screen fades more slowly, 3 seconds instead of 1.5, when the stage changes after a
		// death.
		return 3f;
	}
	
	public override void ShowStageStartName( System.Action callback ) {
		string strWarpMssage = GetWarpMessage(), strStageName = string.Empty;
		// With no warp message, the label shows the survival day count plus the localized stage
		// name.
		if (strWarpMssage == string.Empty) {
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.Append(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay());
			GlobalFuntion.strLocal.Append(" ");
			GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_Day"));
			strWarpMssage = GlobalFuntion.strLocal.ToString();
			strStageName = NonStopDataManager.ToLocalize(UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().strViewName);
		} 
		m_UIAdventureMode.ShowNextStageName( strWarpMssage, strStageName, GetWarpColor(), callback );
	}

	protected virtual void BlockScreen() {
		m_getGamePlayManager.BlockScreen();
	}
}
