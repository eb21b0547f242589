/*
 * Builds a PK rival unit from a player info record, using the player table row for the unit index.
 * The unit info is filled again on each call, so a reused unit gets the new name, skills,
 * enchants, equipment and artifacts.
 */
using UnityEngine;

// PK
public class UnitPKPlayerPoolGroup : UnitPoolGroup
{	
	public UnitPKPlayerPoolGroup()
	{
	}
	
	// PKPlayerPool에 사용할 리소스를 가져옴
	public PKPlayer AddPKPlayerUnitResource( BasePlayerInfo pkPlayerInfo, Vector3 vPos, Vector3 vDir )
	{	
		// The group's data row is loaded once, from the first unit index asked for.
		PKPlayer pkPlayer = (PKPlayer)AddUnitResource( pkPlayerInfo.m_nPlayerUnitIndex, UNIT_TYPE.UT_PK );
		PKUnitInfo unitInfo = (PKUnitInfo)pkPlayer.GetUnitInfo();
		if( unitInfo == null )
		{
			CharacterModelInfo modelInfo = m_getModelInfoManager.GetClientCharacter( m_UnitData.m_strPrefab );
			unitInfo = new PKUnitInfo();
			unitInfo.SetModelInfo( modelInfo );
		}
		
		unitInfo.SetInfo( m_UnitData as nonstopCommon.Data.rtDataPlayer );		
		pkPlayer.InitMoveData( vPos, vDir );

		unitInfo.SetNickName( pkPlayerInfo.m_strNickName );
		unitInfo.SetActiveSkillInfo( pkPlayerInfo.m_SlotSkill );
		unitInfo.SetEnchant( pkPlayerInfo );
		unitInfo.SetEquipItem( pkPlayerInfo.m_listEquiped );
		unitInfo.SetArtifactItem( pkPlayerInfo.m_listArtifact );
		
		pkPlayer.SetUnitInfo( unitInfo );
		pkPlayer.m_bActive = true;
		
		// PK rivals go on the enemy layer, together with monsters.
		NGUITools.SetChildLayer( pkPlayer.transform, LayerMask.NameToLayer("Enemy") );
		
		return pkPlayer;
	}
}
