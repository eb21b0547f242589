using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns every unit in a stage. The player is held apart from m_listAll, so each pass over all units
/// handles the player on its own. Monsters, bosses, clones, guardians and PK players sit in
/// m_listAll and also in their own list.
/// </summary>
public class UnitManager {
	protected Player							m_PlayerUnit;									//	Player
	protected List< Unit >						m_listGuardianUnit;								//	수호대
	protected List< Unit >						m_listAll;										//	전체 유닛
	protected List< Unit >						m_listMonster;                                  //  몬스터
	protected List< Unit >						m_listBoss;                                     //  보스
	protected List< Unit >						m_listPKPlayer;                                 //  PK유저
	protected List< Unit >						m_listPKPlayerGuardian;							//	PK 수호대
	protected List< Unit >						m_listClone;                                    //  분신체
	protected List< Unit >						m_listDeactive;

	private bool								m_bPause;

	public UnitManager(){}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init() {
		// Init must run before any other call, because every list is created here and nothing else
		// guards against null.
		m_listGuardianUnit	= new List< Unit > ();
		m_listAll			= new List< Unit > ();
		m_listMonster		= new List< Unit > ();
		m_listBoss			= new List< Unit > ();
		m_listClone			= new List< Unit > ();	
		m_listPKPlayer		= new List< Unit > ();
		m_listPKPlayerGuardian = new List< Unit > ();
		m_listDeactive		= new List< Unit > ();
		m_bPause		  = false;
	}

	/// <summary>
	/// OnUpdates this instance.
	/// </summary>
	public virtual void OnUpdate( GameModePhase modePhase ) {
		// The player is updated after the other units. It is never put into the dead-unit sweep,
		// so it is not removed here.
		UnitUpdate( m_listAll, modePhase );
		UnitUpdate( m_PlayerUnit, modePhase );
	}

	/// <summary>
	/// OnUpdate 
	/// </summary>	
	private void UnitUpdate( List< Unit > listData, GameModePhase modePhase ) {
		// Walks backwards while it gathers dead units. The actual removal is put off until after
		// the loop, because DelUnit edits m_listAll, which may be the list being walked.
		for( int i = listData.Count-1; i >= 0; i-- )
		{
			Unit pUnit = listData[i];
			UnitUpdate( pUnit, modePhase );
			if( pUnit.IsDeadHide() )
			{
				// Resources go back to the pool as soon as the unit is dead and hidden. The unit
				// still stays in the lists until the sweep below runs.
				UnitySingleton< UnitMemPoolManager >.Instance.SubUnitResource( pUnit );

				m_listDeactive.Add( pUnit );
			}
		}
		// Removes each gathered unit by CUID from every category list, not just the list that was
		// updated.
		for( int i = 0, iEnd = m_listDeactive.Count; i < iEnd; ++i )
		{
			DelUnit( m_listDeactive[ i ].GetCUID() );
		}
		m_listDeactive.Clear();
	}
	private void UnitUpdate( Unit unit, GameModePhase modePhase ) {
		if( unit == null )
			return;
		// While the manager is paused, a unit that is not yet paused is paused here. This covers
		// units created after OnPause(true) was called.
		if( m_bPause && !unit.IsPause() )
			unit.OnPause( m_bPause );
		if( 
			false == unit.m_bActive ||
			false == unit.IsReady() ||
			true  == unit.IsPause()  ) return;
		unit.OnUpdate( modePhase );
		unit.OnPostUpdate();		
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void OnPause( bool bPause ) {
		// Inactive units are skipped, so they keep their old pause state. UnitUpdate pauses them
		// later while m_bPause is set.
		for( int i = 0, iCount = m_listAll.Count; i < iCount; i++ ) {
			Unit pUnit = m_listAll[i];
			if( false == pUnit.m_bActive )
				continue;
			pUnit.OnPause( bPause );
		}
		if( null !=  m_PlayerUnit )
			m_PlayerUnit.OnPause( bPause );
		m_bPause = bPause;
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy() {
		// m_listPKPlayerGuardian is not cleared here.
		m_listAll.Clear();
		m_listMonster.Clear();
		m_listBoss.Clear();
		m_listClone.Clear();
		m_listPKPlayer.Clear();
		m_listDeactive.Clear();
		m_PlayerUnit = null;
		m_listGuardianUnit.Clear ();
	}
	/// <summary>
	/// <para> UnitType = Player </para>
	/// </summary>	
	public Player CreatePlayer( Vector3 vPos, Vector3 vDir, UNIT_TYPE eUnitType = UNIT_TYPE.UT_PLAYER ) {
		// Refills HP by the full max, and links the player as a mutual target with every unit
		// already in m_listAll.
		m_PlayerUnit = UnitySingleton< UnitMemPoolManager >.Instance.CreatePlayer( UnitySingleton< PlayerGameInfo >.Instance, vPos, vDir, eUnitType );
		m_PlayerUnit.SetNavMesh();
		m_PlayerUnit.GetUnitInfo().AddHp( m_PlayerUnit.GetUnitInfo().GetMaxHp() );
		AddTargetUnit( m_PlayerUnit );
		return m_PlayerUnit;
	}

	public Player CreateTutorialPlayer( Vector3 vPos, Vector3 vDir ) {
		return CreatePlayer( vPos, vDir, UNIT_TYPE.UT_TUTORIAL_PLAYER );
	}
	
	/// <summary>
	/// Creates the player guardian.
	/// </summary>
	public Guardian CreatePlayerGuardian( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit ) {
		Guardian guardian = CreateGuardian ( nIndex, nLevel, vPos, vDir, masterUnit );
		guardian.GetEffectManager().CreateEffect("hero_revival");
		UnitySingleton< AudioManager >.Instance.SoundPlay("FX_Temptation", false, false, false);		
		return guardian;
	}
	
	/// <summary>
	/// Creates the guardian.
	/// </summary>
	public Guardian CreateGuardian( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit ) {
		// OnSpawn runs only when the unit is ready. Targets are linked before the guardian joins
		// m_listAll, so it never gets linked to itself.
		Guardian guardian = UnitySingleton< UnitMemPoolManager >.Instance.CreateGuardian( nIndex, nLevel, vPos, vDir, masterUnit );
		if( guardian.IsReady() )
			guardian.OnSpawn ();
		guardian.SetNavMesh();
		AddTargetUnit( guardian );
		m_listAll.Add( guardian );
		m_listGuardianUnit.Add( guardian );
		return guardian;
	}
	/// <summary>
	/// <para> UnitType = Monster </para>
	/// </summary>
	public Monster CreateMonster( int nIndex, int nLevel, Spawn spawnInfo, Unit masterUnit, bool bBoss = false ) {
		return CreateMonster( nIndex, nLevel, spawnInfo.m_vPos, spawnInfo.m_vDir, masterUnit, bBoss );
	}
	
	/// <summary>
	/// <para> UnitType = Monster </para>
	/// </summary>
	public Monster CreateMonster( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit = null, bool bBoss = false) {
		// A boss goes into m_listMonster, m_listBoss and m_listAll. DelUnit has to clear it from
		// all three.
		Monster monster = UnitySingleton< UnitMemPoolManager >.Instance.CreateMonster( nIndex, nLevel, vPos, vDir, masterUnit, bBoss );
		if( monster.IsReady() )
			monster.OnSpawn ();
		monster.SetNavMesh();
		AddTargetUnit( monster );
		m_listMonster.Add( monster );
		m_listAll.Add( monster );
		if( bBoss )
			m_listBoss.Add( monster );
		return monster;
	}
    
	/// <summary>
	/// <para> UnitType = CloneOneSelf </para>
	/// </summary>
	public CloneOneSelf CreateClone( int nIndex, Vector3 vPos, Vector3 vDir, Unit masterUnit) {
		CloneOneSelf cloneOneSelf = UnitySingleton< UnitMemPoolManager >.Instance.CreateClone( nIndex, vPos, vDir, masterUnit );
		if( cloneOneSelf.IsReady() )
			cloneOneSelf.OnSpawn ();
		cloneOneSelf.SetNavMesh();
		AddTargetUnit( cloneOneSelf );
		m_listClone.Add( cloneOneSelf );
		m_listAll.Add( cloneOneSelf );
		return cloneOneSelf;
	}     

	/// <summary>
	/// <para> UnitType = PKPlayer </para>
	/// </summary>
	public PKPlayer CreatePKPlayer( BasePlayerInfo pkPlayerInfo, Vector3 vPos, Vector3 vDir) {
		// Unlike the other creators, this one never calls OnSpawn.
		PKPlayer pkPlayer = UnitySingleton< UnitMemPoolManager >.Instance.CreatePKPlayer( pkPlayerInfo, vPos, vDir );
		pkPlayer.SetNavMesh();
		AddTargetUnit( pkPlayer );
		m_listAll.Add( pkPlayer );
		m_listPKPlayer.Add( pkPlayer );
		return pkPlayer;
	}

	/// <summary>
	/// Dels the unit.
	/// </summary>
	public void DelUnit( int nCUID ) {
		DelUnit( m_listAll, nCUID );
		DelUnit( m_listBoss, nCUID );
		DelUnit( m_listMonster, nCUID );
		DelUnit( m_listClone, nCUID );
		DelUnit( m_listPKPlayer, nCUID );	
		DelUnit( m_listPKPlayerGuardian, nCUID);
		DelUnit( m_listGuardianUnit, nCUID );
	}

	private void DelUnit( List< Unit > listUnit, int nCUID ) {
		for( int i = 0, iCount = listUnit.Count; i < iCount; i++ ) {
			Unit unit = listUnit[i];
			// Stops after the first match, so a CUID that appears twice in one list loses only one
			// entry. A CUID that is not found does nothing.
			if( unit.GetCUID() == nCUID ) {
				// Unlinks the unit as a target before removing it. The unit's own target list is
				// left as it is.
				DelTargetUnit( unit );
				listUnit.Remove( unit );
				return;
			}
		}
	}

	/// <summary>
	/// Dels for stage change unit.
	/// </summary>
	public void DelStageChangeUnit() {
		DelTargetForStageChangeUnit( m_listMonster );
		DelTargetForStageChangeUnit( m_listBoss );
		DelTargetForStageChangeUnit( m_listClone );
		DelTargetForStageChangeUnit( m_listPKPlayer );
		DelTargetForStageChangeUnit( m_listPKPlayerGuardian );
	}
	/// <summary>
	/// Guardians and the player stay across a stage change. Each removed unit is taken out of
	/// m_listAll as well, and any other units' target lists drop it.
	/// </summary>
	public void DelTargetForStageChangeUnit( List< Unit > listUnit ) {
		for( int i = listUnit.Count-1; i >= 0 ; i-- ) {
			Unit unit = listUnit[i];
			DelUnit( m_listAll, unit.GetCUID() );
			listUnit.Remove( unit );
		}
	}

	/// <summary>
	/// Actives the unit.
	/// </summary>
	/// <param name="unit">Unit.</param>
	public void ActiveUnit( Unit unit, bool bActive, Vector3 vPos, Vector3 vDir ) {
		if( unit != null ) {
			unit.m_bActive = bActive;
			unit.InitMoveData( vPos, vDir );
			unit.InitState();
			unit.gameObject.SetActive( bActive );
		}
	}

	/// <summary>
	/// Hides the unit.
	/// </summary>
	public void HideUnit( Unit unit ) {
		// Does nothing for units that are null, already inactive or dead. It also leaves target
		// links in place.
		if( unit == null || false == unit.m_bActive || true == unit.IsDead() )
			return;
		unit.m_bActive = false;
		unit.InitState();
		unit.OnHide();
	}

	/// <summary>
	/// Revivals the unit.
	/// </summary>
	/// <param name="unit">Unit.</param>
	public void RevivalUnit( Unit unit ) {
		// Only active units are linked again. Target lists may get duplicates if the unit was
		// never removed.
		if( unit == null || false == unit.m_bActive )
			return;
		AddTargetUnit( unit );
	}

	private void AddTargetUnit( Unit unitTarget ) {
		for( int i = 0, iCount = m_listAll.Count; i < iCount; i++ ) {
			m_listAll[i].AddTargetUnit( unitTarget );		
			unitTarget.AddTargetUnit( m_listAll[i] );
		}
		// Assumes m_PlayerUnit is set. Creating any unit before CreatePlayer throws a null
		// reference here.
		m_PlayerUnit.AddTargetUnit( unitTarget );
		unitTarget.AddTargetUnit( m_PlayerUnit );
	}
	private void DelTargetUnit( Unit unitTarget ) {
		for( int i = 0, iCount = m_listAll.Count; i < iCount; i++ ) {
			m_listAll[i].DelTargetUnit( unitTarget );
		}
		m_PlayerUnit.DelTargetUnit( unitTarget );
	}

	/// <summary>
	/// Gets the player.
	/// </summary>
	/// <returns>The player.</returns>
	public Player GetPlayer() { return m_PlayerUnit; }

	/// <summary>
	/// Gets the guardians.
	/// </summary>
	/// <returns>The guardians.</returns>
	public List< Unit > GetGuardians() { return m_listGuardianUnit; }

	/// <summary>
	/// Gets the monsters.
	/// </summary>
	/// <returns>The monsters.</returns>
	public List< Unit > GetMonsters() { return m_listMonster; }

	/// <summary>
	/// Gets the P K player.
	/// </summary>
	/// <returns>The P K player.</returns>
	public List< Unit > GetPKPlayer() { return m_listPKPlayer; }

	/// <summary>
	/// Gets the P K guardian.
	/// </summary>
	/// <returns>The P K guardian.</returns>
	public List< Unit > GetPKGuardian() { return m_listPKPlayerGuardian; }

	/// <summary>
	/// Gets the boss.
	/// </summary>
	/// <returns>The boss.</returns>
	public List< Unit > GetBoss() { return m_listBoss; }

	/// <summary>
	/// Gets the pause.
	/// </summary>
	/// <returns>The pause.</returns>
	public bool GetPause() { return m_bPause; }

	/// <summary>
	/// Gets the boss first.
	/// </summary>
	/// <returns>The boss first.</returns>
	public Unit GetBossFirst() { 
		if( m_listBoss.Count == 0 ) return null;
		return m_listBoss[0]; 
	}
	
	/// <summary>
	/// Gets the boss center.
	/// </summary>
	/// <returns>The boss center.</returns>
	public Vector3 GetBossCenter() { 
		// Averages boss positions. For example, bosses at (0,0,0) and (4,0,2) give a center of
		// (2,0,1). If there are no bosses, it divides by zero and the result is NaN components.
		Vector3 vBossCenterPos = Vector3.zero;
		for( int i = 0, iCount = m_listBoss.Count; i < iCount; i++ ) {
			vBossCenterPos += m_listBoss[i].GetPosition();
		}
		vBossCenterPos /= m_listBoss.Count;
		return vBossCenterPos;
	}
	
	/// <summary>
	/// Gets the boss range.
	/// </summary>
	/// <returns>The boss range.</returns>
	public float GetBossRange() { 
		if( m_listBoss.Count == 0 ) return 0.0f;
		Vector3 vCenter = GetBossCenter(); 
		
		// Measures the distance from the center to the first boss, plus that boss's collision
		// radius. Other bosses are not checked.
		float fValue = Vector3.Distance( vCenter, m_listBoss[0].GetPosition() );
		fValue += m_listBoss[0].GetColRadius();
		return fValue; 
	}

	/// <summary>
	/// Gets the boss dir.
	/// </summary>
	/// <returns>The boss dir.</returns>
	public Vector3 GetBossDir() { 
		if( m_listBoss.Count == 0 ) return Vector3.forward;
		return m_listBoss[0].GetDirection();
	}
}
