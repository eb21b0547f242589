/*
 * Keeps one pool group per unit key and routes each kind of unit to a matching group subclass.
 * Each public Create method looks up the group by key, makes it on first use, then asks it for a
 * unit. The preload methods size a group from a max count before building idle units, and need
 * m_bPreLoadingReadyDone to be set first. The remaining methods return units to their group,
 * destroy them, plan how many monsters a stage needs, and gather effect names from unit animation
 * events.
 */
using UnityEngine;

using System.Collections.Generic;


// 메모리 풀 매니져
public class UnitMemPoolManager : MemPoolManager<UnitMemPoolManager>
{
	/// <summary>
	/// One model info manager is shared by every group made through the typed CreatePoolGroup.
	/// </summary>
	private CharacterModelInfoManager m_ModelInfoManager = new CharacterModelInfoManager();
	
	public UnitMemPoolManager()
	{
	}
	
	/// <summary>
	/// Builds a plain UnitPoolGroup and registers it under strResourceName; Dictionary.Add throws
	/// if that key is already taken, so callers look the key up first.
	/// </summary>
	protected override PoolGroup CreatePoolGroup( string strResourceName, int nMaxCount = 0, bool bOverCreate = true, bool bNonDestroy = false )
	{
		UnitPoolGroup poolGroup = null;
		poolGroup = new UnitPoolGroup();
		poolGroup.Init( nMaxCount, bOverCreate, bNonDestroy );
		poolGroup.CreateParent( transform, "POOL_Unit_" + strResourceName );
		m_dicPoolGroup.Add( strResourceName, poolGroup );
		return poolGroup;
	}
	
	/// <summary>
	/// The unit type only picks the group subclass; player and tutorial player share the player
	/// group, and any unlisted type gets a plain UnitPoolGroup.
	/// </summary>
	protected PoolGroup CreatePoolGroup( UNIT_TYPE eUnitType, string strResourceName, int nMaxCount = 0, bool bOverCreate = true, bool bNonDestroy = false )
	{
		UnitPoolGroup poolGroup = null;
		
		if( eUnitType == UNIT_TYPE.UT_PLAYER || eUnitType == UNIT_TYPE.UT_TUTORIAL_PLAYER )
		{
			poolGroup = new UnitPlayerPoolGroup();
		}
		else if( eUnitType == UNIT_TYPE.UT_MONSTER )
		{
			poolGroup = new UnitMonsterPoolGroup();
		}
		else if( eUnitType == UNIT_TYPE.UT_GUARDIAN )
		{
			poolGroup = new UnitGuardianPoolGroup();
		}
		else if( eUnitType == UNIT_TYPE.UT_PK )
		{	
			poolGroup = new UnitPKPlayerPoolGroup();
		}
		else if( eUnitType == UNIT_TYPE.UT_CLONEONESELF )
		{	
			poolGroup = new UnitClonePoolGroup();
		}
		else
		{
			poolGroup = new UnitPoolGroup();
		}
		
		poolGroup.Init( m_ModelInfoManager );
		poolGroup.Init( nMaxCount, bOverCreate, bNonDestroy );
		poolGroup.CreateParent( transform, "POOL_Unit_" + strResourceName );
		m_dicPoolGroup.Add( strResourceName, poolGroup );
		return poolGroup;
	}
	
	public Player CreatePlayer( PlayerGameInfo playerGameInfo, Vector3 vPos, Vector3 vDir, UNIT_TYPE eUnitType )
	{
		// The key is the bare player index string, the same form the monster, guardian and clone
		// groups use, and the cast assumes the group at that key is a player group.
		UnitPlayerPoolGroup poolGroup = (UnitPlayerPoolGroup)GetPoolGroup( playerGameInfo.GetPlayerIndex().ToString() );
		if( poolGroup == null )
			poolGroup = (UnitPlayerPoolGroup)CreatePoolGroup( eUnitType, playerGameInfo.GetPlayerIndex().ToString(), 0, true, true );
		return poolGroup.AddPlayerUnitResource( playerGameInfo, vPos, vDir, eUnitType );
	}
	
	public Guardian CreateGuardian( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit )
	{
		// Guardians are keyed by their table index; a missing group is made with no cap and
		// over-creation on.
		UnitGuardianPoolGroup poolGroup = (UnitGuardianPoolGroup)GetPoolGroup( nIndex.ToString() );
		if( poolGroup == null )
			poolGroup = (UnitGuardianPoolGroup)CreatePoolGroup( UNIT_TYPE.UT_GUARDIAN, nIndex.ToString(), 0, true, false );
		
		return poolGroup.AddGuardianUnitResource( nIndex, nLevel, vPos, vDir, masterUnit );
	}
	
	public Monster CreateMonster( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit = null, bool bBoss = false )
	{
		// Monsters are keyed by their table index; the level, owner and boss flag are passed
		// through to the group.
		UnitMonsterPoolGroup poolGroup = (UnitMonsterPoolGroup)GetPoolGroup( nIndex.ToString() );
		if( poolGroup == null )
			poolGroup = (UnitMonsterPoolGroup)CreatePoolGroup( UNIT_TYPE.UT_MONSTER, nIndex.ToString(), 0, true, false );
		
		return poolGroup.AddMonsterUnitResource( nIndex, nLevel, vPos, vDir, masterUnit, bBoss );
	}
	
	public PKPlayer CreatePKPlayer( BasePlayerInfo pkPlayerInfo, Vector3 vPos, Vector3 vDir )
	{
		// The key is built in the shared GlobalFuntion.strLocal builder as "PK_" plus the unit
		// index, so unit index 5 gives "PK_5" and stays apart from the bare index keys.
		Extentions.Clear(GlobalFuntion.strLocal);
		GlobalFuntion.strLocal.Append("PK_");
		GlobalFuntion.strLocal.Append(pkPlayerInfo.m_nPlayerUnitIndex);
		UnitPKPlayerPoolGroup poolGroup = (UnitPKPlayerPoolGroup)GetPoolGroup( GlobalFuntion.strLocal.ToString() );
		if( poolGroup == null )
			poolGroup = (UnitPKPlayerPoolGroup)CreatePoolGroup( UNIT_TYPE.UT_PK, GlobalFuntion.strLocal.ToString(), 0, true, false );

		return poolGroup.AddPKPlayerUnitResource( pkPlayerInfo, vPos, vDir );
	}
	
	public CloneOneSelf CreateClone( int nIndex, Vector3 vPos, Vector3 vDir, Unit masterUnit )
	{
		// Clones are keyed by their index string in the same way as monsters and guardians.
		UnitClonePoolGroup poolGroup = (UnitClonePoolGroup)GetPoolGroup( nIndex.ToString() );
		if( poolGroup == null )
			poolGroup = (UnitClonePoolGroup)CreatePoolGroup( UNIT_TYPE.UT_CLONEONESELF, nIndex.ToString(), 0, true, false );
		
		return poolGroup.AddCloneUnitResource( nIndex, vPos, vDir, masterUnit );
	}
	
	public void SubUnitResource( Unit unit )
    {
		// Looks the group up by unit index; a PK rival unit gets the same "PK_" prefix used when
		// its group was created.
		string strKey = unit.GetUnitInfo().GetUnitIndex().ToString();
		if( unit is PKPlayer )
			strKey = "PK_" + strKey;
		// A unit whose group is not found is left as it is.
		UnitPoolGroup unitPoolGroup = (UnitPoolGroup)GetPoolGroup( strKey );
		if( unitPoolGroup == null )
			return;
		
		// The group moves the unit's pool from its in-use list to its idle stack, so the unit can
		// be handed out again.
		unitPoolGroup.PopUseResource( unit );
    }
	
	public void DeleteUseUnitResource( Unit unit ) 
	{
		// Looks the group up by the bare unit index, with no "PK_" prefix.
		UnitPoolGroup poolGroup = (UnitPoolGroup)GetPoolGroup( unit.GetUnitInfo().GetUnitIndex().ToString() );
		if( poolGroup == null ) 
			return;
		poolGroup.DeleteUseUnitResource( unit );
	}
	
	/**< --PreLoading Function -- >*/
	private UnitPoolGroup SetPreResourceInfo( UNIT_TYPE eUnitType, int nIndex, int nMaxCount,  bool bOverCreate = true, bool bNonDestroy = false )
	{
		// PreLoading이 끝났는지 체크
		if( m_bPreLoadingReadyDone == false )
		{
			Debug.LogError( "PreLoading Not Ready!!!! Please StartPreLoad() Call" );
			return null;
		}
		
		// An existing group keeps its units but takes the new max count and flags; a missing one
		// is made with them.
		UnitPoolGroup poolGroup = (UnitPoolGroup)GetPoolGroup( nIndex.ToString() );
		if( poolGroup == null )
			poolGroup = (UnitPoolGroup)CreatePoolGroup( eUnitType, nIndex.ToString(), nMaxCount, bOverCreate, bNonDestroy );
		else
			poolGroup.Init( nMaxCount, bOverCreate, bNonDestroy );
		
		// pool 정보셋팅
		return poolGroup;
	}
	
	public void CreatePlayerUnitPreResource( PlayerGameInfo playerGameInfo, UNIT_TYPE eUnitType )
	{
		// If the player's group already exists, no new unit is built and the group is only passed
		// to SetAllUnuseResource.
		UnitPoolGroup poolGroup = (UnitPoolGroup)GetPoolGroup( playerGameInfo.GetPlayerIndex().ToString() );
		if( poolGroup != null)
		{
			poolGroup.SetAllUnuseResource();
			return;
		}

		// 유닛 생성		
		CreatePlayer( playerGameInfo, Vector3.zero, Vector3.forward, eUnitType );

		// The group is fetched again because CreatePlayer made it, then passed to
		// SetAllUnuseResource.
		poolGroup = (UnitPoolGroup)GetPoolGroup( playerGameInfo.GetPlayerIndex().ToString() );
        if( poolGroup != null)
            poolGroup.SetAllUnuseResource();
	}
	
	public void CreateGuardianUnitPreResource( int nIndex )
	{
		// Guardian groups are preloaded with a max count of 1, over-creation on and the
		// non-destroy flag set.
		UnitGuardianPoolGroup poolGroup = (UnitGuardianPoolGroup)SetPreResourceInfo( UNIT_TYPE.UT_GUARDIAN, nIndex, 1, true, true );
		if( poolGroup == null )
			return;
		
		poolGroup.CreateGuardianUnitPreResource( nIndex );
		poolGroup.SetAllUnuseResource();
	}
	
	public void CreateMonsterUnitPreResource( int nIndex, int nMaxCount, bool bOverCreate = true, bool bNonDestroy = false )
	{
		// Returns at once when preloading is not ready, since SetPreResourceInfo then gives null.
		UnitMonsterPoolGroup poolGroup = (UnitMonsterPoolGroup)SetPreResourceInfo( UNIT_TYPE.UT_MONSTER, nIndex, nMaxCount, bOverCreate, bNonDestroy );
		if( poolGroup == null )
			return;
		
		poolGroup.CreateMonsterUnitPreResource( nIndex );
		poolGroup.SetAllUnuseResource();
	} 

	public void CreateCloneUnitPreResource( int nIndex, int nMaxCount )
	{
		// Clone groups use the default flags, so over-creation is on and the non-destroy flag is
		// off.
		UnitClonePoolGroup poolGroup = (UnitClonePoolGroup)SetPreResourceInfo( UNIT_TYPE.UT_CLONEONESELF, nIndex, nMaxCount );
		if( poolGroup == null )
			return;
		
		poolGroup.CreateCloneUnitPreResource( nIndex );
		poolGroup.SetAllUnuseResource();
	}
	
	/// <summary>
	/// One entry of the stage monster preload plan: the spawn slot it came from (0 for boss and
	/// boss troop entries), the enemy table index, and how many units to build.
	/// </summary>
	public struct stMonsterPreLoadingInfo
	{
		public int m_nSpawnIndex;
		public int m_nUnitIndex;
		public int m_nCount;
	}
	
	/// <summary>
	/// Builds the monster preload plan for the current stage, keyed by enemy index and holding the
	/// largest count any source asks for. Sources are the regular enemy slots, the boss, and the
	/// boss troop list.
	/// </summary>
	public Dictionary< int, stMonsterPreLoadingInfo > GetStageMonsterPreLoadingList()
	{	
		StageLevelInfo levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		Dictionary< int, stMonsterPreLoadingInfo > dic = new Dictionary< int, stMonsterPreLoadingInfo >(); 
		
		nonstopCommon.Data.rtDataStage stageData = UnitySingleton< PlayerGameInfo >.Instance.GetCurStageData(); 
		// With no regular enemy array the method returns an empty plan, before the boss and boss
		// troop entries are looked at.
		if( stageData.m_nArrayIndexEnemyIndex == null )
			return dic;
		
		int nEnemyCount = stageData.m_nArrayIndexEnemyIndex.Length;
		for( int i = 0; i < nEnemyCount; i++ ) 
		{
			stMonsterPreLoadingInfo info;
			// Spawn entries name their unit by a 1-based slot number, so slot i of the enemy array
			// is matched as i + 1.
			info.m_nSpawnIndex = i + 1;
			info.m_nUnitIndex = stageData.m_nArrayIndexEnemyIndex[ i ];
			info.m_nCount = 0;
			// The count is the largest number of spawns for this slot inside any single spawn
			// group; groups with 2 and 3 matching spawns give 3.
			for( int j = 0, jCount = levelInfo.m_listSpawnGroup.Count; j < jCount; j++ ) 
			{ 
				int nSpawnGroupCount = 0; 
				SpawnGroup spawnGroup = levelInfo.m_listSpawnGroup[ j ];
				for( int k = 0, kCount = spawnGroup.m_listSpawn.Count; k < kCount; k++ )
				{ 
					if( spawnGroup.m_listSpawn[ k ].m_nUnitIndex == info.m_nSpawnIndex )
						nSpawnGroupCount++;
				} 
				
				if( nSpawnGroupCount > info.m_nCount )
					info.m_nCount = nSpawnGroupCount; 
			} 
			// One spare unit is added, so the 3 from the example becomes 4, and a slot no group
			// uses still gets 1.
			info.m_nCount++; 
			
			CheckMonsterPreLoadingCount( dic, info );	
		} 
		
		// A boss index of 0 or less means no boss; a boss adds an entry with count 1.
		if( stageData.m_nIndexBoss > 0 )
		{
			stMonsterPreLoadingInfo info;
			info.m_nSpawnIndex = 0;
			info.m_nUnitIndex = stageData.m_nIndexBoss;
			info.m_nCount = 1;
			
			CheckMonsterPreLoadingCount( dic, info );
		} 

		nEnemyCount = 0;
		if( stageData.m_nArrayBossTroopEnemyIndex != null )
			nEnemyCount = stageData.m_nArrayBossTroopEnemyIndex.Length;
		
		
		// Boss troop counts are tallied per enemy index first; a troop list of 7, 7, 9 gives 7 a
		// count of 2 and 9 a count of 1.
		Dictionary< int, stMonsterPreLoadingInfo > bossTroopDic = new Dictionary<int, stMonsterPreLoadingInfo>();
		for( int i = 0; i < nEnemyCount; i++ )
		{
			stMonsterPreLoadingInfo info;
			info.m_nSpawnIndex = 0;
			info.m_nUnitIndex = stageData.m_nArrayBossTroopEnemyIndex[ i ];
			info.m_nCount = 1;
			
			stMonsterPreLoadingInfo infoTemp;
			if( bossTroopDic.TryGetValue( stageData.m_nArrayBossTroopEnemyIndex[ i ], out infoTemp ) == true )
			{
				infoTemp.m_nCount++;
				bossTroopDic[ stageData.m_nArrayBossTroopEnemyIndex[ i ] ] = infoTemp;
			}
			else
			{
				bossTroopDic[ stageData.m_nArrayBossTroopEnemyIndex[ i ] ] = info;
			}
		}
		
		Dictionary< int, stMonsterPreLoadingInfo >.Enumerator it = bossTroopDic.GetEnumerator();
		while( it.MoveNext() )
		{
			KeyValuePair< int, stMonsterPreLoadingInfo > pair = it.Current;
			
			stMonsterPreLoadingInfo info = pair.Value;
			// Troop entries with enemy index 0 are skipped.
			if( info.m_nUnitIndex == 0 )
				continue;
			
			CheckMonsterPreLoadingCount( dic, info );
		}

		return dic;
	}
	
	/// <summary>
	/// Merges one entry into the plan, keeping only the larger count when the enemy index is
	/// already present; a new 2 does not replace a stored 4.
	/// </summary>
	private void CheckMonsterPreLoadingCount( Dictionary< int, stMonsterPreLoadingInfo > dic, stMonsterPreLoadingInfo info )
	{
		stMonsterPreLoadingInfo preLoadingInfo;
		if( dic.TryGetValue( info.m_nUnitIndex, out preLoadingInfo ) == true )
		{ 
			if( preLoadingInfo.m_nCount < info.m_nCount )
				dic[ info.m_nUnitIndex ] = info;
		} 
		else 
		{
			dic[ info.m_nUnitIndex ] = info;
		}
	}
	
	/// <summary>
	/// Gathers effect names from the model of one unit per registered group; the same name can
	/// appear more than once when several models use it.
	/// </summary>
	public List< string > GetUnitPreResourceModelInfo()
	{
		List< string > listModelEffectName = new List<string>();
				
		Dictionary< string, PoolGroup >.Enumerator it = m_dicPoolGroup.GetEnumerator();
		while( it.MoveNext() )
		{
			KeyValuePair< string, PoolGroup > pair = it.Current;
			
			UnitPoolGroup poolGroup = (UnitPoolGroup)pair.Value;
			
			GetUnitPreResourceModelInfo( poolGroup, listModelEffectName );
		}
		
		return listModelEffectName;
	}
	
	/// <summary>
	/// Reads the animation events of the group's first unit and adds the effect name of each
	/// attack-hit and show-effect event. The event name decides the cast, and empty effect names
	/// are skipped. A group with no units adds nothing.
	/// </summary>
	public void GetUnitPreResourceModelInfo( UnitPoolGroup poolGroup, List< string > listModelEffectName )
	{
		Unit unit = poolGroup.GetFirstUnit();
		if( unit == null )
			return;
		
		CharacterModelInfo info = unit.GetUnitInfo().GetCharacterModelInfo();
		
		List< AniInfo > listAni = info.m_listAniInfo;
		for( int i = 0, iCount = listAni.Count; i < iCount; i++ )
		{
			List< AniEventInfo > listAniEvent = listAni[ i ].m_listAniEvent;
			for( int j = 0, jCount = listAniEvent.Count; j < jCount; j++ )
			{
				if( listAniEvent[ j ].m_strEventName == "OnEvent_AttackHit" )
				{
					AniEvent_AttackHit temp = (AniEvent_AttackHit)listAniEvent[ j ];
					if( temp.m_strEffectName != string.Empty )
						listModelEffectName.Add( temp.m_strEffectName );
				}
				else if( listAniEvent[ j ].m_strEventName == "OnEvent_ShowEffect" )
				{
					AniEvent_Effect temp = (AniEvent_Effect)listAniEvent[ j ];
					if( temp.m_strEffectName != string.Empty )
						listModelEffectName.Add( temp.m_strEffectName );
				}
			} 
		}
	}
	
	/// <summary>
	/// Same collection for the group of a single unit; an unknown group gives an empty list.
	/// </summary>
	public List< string > GetUnitPreResourceModelInfo( Unit unit )
	{
		List< string > listModelEffectName = new List<string>();
		
		UnitPoolGroup poolGroup = (UnitPoolGroup)GetPoolGroup( unit.GetUnitInfo().GetUnitIndex().ToString() );
		if( poolGroup == null )
			return listModelEffectName;
		
		GetUnitPreResourceModelInfo( poolGroup, listModelEffectName );
		
		return listModelEffectName;
	}
}
