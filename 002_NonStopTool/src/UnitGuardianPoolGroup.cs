/*
 * Hands out guardian units from a pool group and fills in their stats, position and owner.
 * AddGuardianUnitResource takes a reused or new unit from the base group and passes it to
 * SetGuardianUnitInfo. CreateGuardianUnitPreResource builds idle units ahead of time the same way,
 * at level 1 with no owner. The guardian data row is read once into m_UnitData and shared by every
 * later unit of the group.
 */
using UnityEngine;

// guardian
public class UnitGuardianPoolGroup : UnitPoolGroup
{
	public UnitGuardianPoolGroup()
	{
	}
	
	public Guardian AddGuardianUnitResource( int nIndex, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit )
	{
		Guardian guardian = (Guardian)AddUnitResource( nIndex, UNIT_TYPE.UT_GUARDIAN );
		SetGuardianUnitInfo( guardian, nLevel, vPos, vDir, masterUnit );
		return guardian;
	}
	
	public void CreateGuardianUnitPreResource( int nIndex )
	{
		int nCreateCount = ReadyCreatablePreResource();
		
		// The data row is cached on first use, so later calls ignore nIndex here and reuse the
		// stored row.
		if( m_UnitData == null )
			m_UnitData = GetUnitData( nIndex, UNIT_TYPE.UT_GUARDIAN );
		
		for( int i = 0; i < nCreateCount; i++ )
		{
			UnitPool pool = CreateUnitResourcePool( UNIT_TYPE.UT_GUARDIAN, m_UnitData.m_strPrefab ) as UnitPool;
			if( pool == null )
				continue;
			
			// Pre-built units get level 1 at the origin facing forward, then go straight to the
			// idle stack.
			SetGuardianUnitInfo( (Guardian)pool.GetUnit(), 1, Vector3.zero, Vector3.forward );
			PushUnuseResource( pool );
		}
		
		// 만약 몬스터풀그룹설정정보( ex. 몬스터 A( max 개수 : 10 )
		// 현재 리소스풀에 생성되어 있는 몬스터 개수보다 작을경우  몬스터에 대한 그룹 리소스풀 삭제
		// (즉 몬스터 A에 대한 리소스풀 정보 삭제)
		for( int i = nCreateCount; i < 0; i++ )
		{
			// Reached only when nCreateCount is negative; one pool is deleted per step, so a count
			// of -2 gives two calls.
			DeleteResourcePool();
		}
		m_bPreLoadDone = true;
	}
	
	private void SetGuardianUnitInfo( Guardian guardian, int nLevel, Vector3 vPos, Vector3 vDir, Unit masterUnit = null,  bool bBoss = false )
	{
		// A reused guardian keeps its unit info object and only has its values reset; a new one
		// gets fresh info built from the model data for the prefab name.
		GuardianUnitInfo unitInfo = (GuardianUnitInfo)guardian.GetUnitInfo();
		if( unitInfo == null )
		{
			CharacterModelInfo modelInfo = m_getModelInfoManager.GetClientCharacter( m_UnitData.m_strPrefab );
			
			unitInfo = new GuardianUnitInfo();
			unitInfo.SetModelInfo( modelInfo );
		}

		unitInfo.SetInfo( m_UnitData as nonstopCommon.Data.rtDataGuardian, nLevel );
		
		// Abilities are copied from the owner only when there is one, so pre-built guardians skip
		// this step.
		if( masterUnit != null )
			unitInfo.SetAbilityInfo( masterUnit.GetUnitInfo() );
		
		guardian.InitMoveData( vPos, vDir );
		guardian.SetUnitInfo( unitInfo );
		guardian.SetMasterUnit( masterUnit );
		guardian.m_bActive = true;
		
		NGUITools.SetChildLayer( guardian.transform, LayerMask.NameToLayer("Pet") );
	}
}
