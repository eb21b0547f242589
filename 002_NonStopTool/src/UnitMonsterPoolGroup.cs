/*
 * Hands out monster units from a pool group and fills in their stats, position, owner and boss
 * flag. AddMonsterUnitResource takes a reused or new unit from the base group and passes it to
 * SetMonsterUnitInfo. CreateMonsterUnitPreResource builds idle units ahead of time, at level 1.
 * The enemy data row is read once into m_UnitData and shared by every unit of the group.
 */
using UnityEngine;

// monster
public class UnitMonsterPoolGroup : UnitPoolGroup
{
	public UnitMonsterPoolGroup()
	{
	}
	
	public Monster AddMonsterUnitResource( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit = null, bool bBoss = false )
	{
		Monster monster = (Monster)AddUnitResource( nIndex, UNIT_TYPE.UT_MONSTER );
		SetMonsterUnitInfo( monster, nLevel, vPos, vDir, masterUnit, bBoss );
		return monster;
	}
	
	public void CreateMonsterUnitPreResource( int nIndex )
	{
		int nCreateCount = ReadyCreatablePreResource();
		
		// Cached on first use, so later calls reuse the stored row whatever nIndex is.
		if( m_UnitData == null )
			m_UnitData = GetUnitData( nIndex, UNIT_TYPE.UT_MONSTER );
		
		for( int i = 0; i < nCreateCount; i++ )
		{
			UnitPool pool = CreateUnitResourcePool( UNIT_TYPE.UT_MONSTER, m_UnitData.m_strPrefab ) as UnitPool;
			if( pool == null )
				continue;
			
			// Pre-built monsters get level 1 at the origin facing forward, with no owner and the
			// boss flag off.
			SetMonsterUnitInfo( (Monster)pool.GetUnit(), 1, Vector3.zero, Vector3.forward );
			PushUnuseResource( pool );
		}
		
		// 만약 몬스터풀그룹설정정보( ex. 몬스터 A( max 개수 : 10 )
		// 현재 리소스풀에 생성되어 있는 몬스터 개수보다 작을경우  몬스터에 대한 그룹 리소스풀 삭제
		// (즉 몬스터 A에 대한 리소스풀 정보 삭제)
		for( int i = nCreateCount; i < 0; i++ )
		{
			// Reached only when nCreateCount is negative; one pool is deleted per step, so -3
			// gives three calls.
			DeleteResourcePool();
		}
		m_bPreLoadDone = true;
	}
	
	private void SetMonsterUnitInfo( Monster monster, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit = null, bool bBoss = false )
	{
		MonsterUnitInfo unitInfo = (MonsterUnitInfo)monster.GetUnitInfo();
		// A reused monster keeps its info object and only has it refreshed; a new one gets info
		// built from the model for the prefab name.
		if( unitInfo == null )
		{
			CharacterModelInfo modelInfo = m_getModelInfoManager.GetClientCharacter( m_UnitData.m_strPrefab );
			
			unitInfo = new MonsterUnitInfo();
			unitInfo.SetModelInfo( modelInfo );
		}

		unitInfo.SetInfo( m_UnitData as nonstopCommon.Data.rtDataEnemy, nLevel );
		
		monster.InitMoveData( vPos, vDir );
		// The boss flag goes to the unit along with its info, not into the info object.
		monster.SetUnitInfo( unitInfo, bBoss );
		monster.SetMasterUnit( masterUnit );
		monster.m_bActive = true;
		
		NGUITools.SetChildLayer( monster.transform, LayerMask.NameToLayer("Enemy") );
	}
}
