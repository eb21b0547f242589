/*
 * Hands out the player unit from its pool group. A player that has been used before keeps its unit
 * info, so only HP, skills, position and equipment are refreshed. A first-time player gets unit
 * info built from the model, the player table row and the player's game info, and is moved to the
 * player layer.
 */
using UnityEngine;

// player
public class UnitPlayerPoolGroup : UnitPoolGroup
{
	public UnitPlayerPoolGroup()
	{
	}
	
	public Player AddPlayerUnitResource( PlayerGameInfo playerGameInfo, Vector3 vPos, Vector3 vDir, UNIT_TYPE eUnitType )
	{
		Player player = (Player)AddUnitResource( playerGameInfo.GetPlayerIndex(), eUnitType );
		PlayerUnitInfo unitInfo = (PlayerUnitInfo)player.GetUnitInfo();
		// Non-null info means the unit came from the idle stack rather than being newly built.
		if( unitInfo != null )
		{
			// 부활 할때 PlayerPoolGroup에 생성된 Player를 다시 가져오기 때문에
			// Deactive이후 PlayerUnitInfo가 초기화 되기 때문에 정보 셋팅을 해주어야 함
			unitInfo.AddHp( unitInfo.GetMaxHp() );
			// HP is restored by adding the max HP, and skills, position and equipment are
			// refreshed from the current game info.
			unitInfo.SetActiveSkillInfo( playerGameInfo.GetSlotSkillInfo() );
			player.InitMoveData( vPos, vDir );
			player.SetEquipItem( playerGameInfo.m_dicEquipedItemInfo );
			
			player.m_bActive = true;
			
			return player;
		}
		
		// First-time path: the model is found by the prefab name from the player table row.
		CharacterModelInfo modelInfo = m_getModelInfoManager.GetClientCharacter( m_UnitData.m_strPrefab );
		
		unitInfo = new PlayerUnitInfo();
		unitInfo.SetModelInfo( modelInfo );
		unitInfo.SetInfo( m_UnitData as nonstopCommon.Data.rtDataPlayer );
		unitInfo.SetLearnSkillInfo( playerGameInfo.GetLearnSkillInfo() );
		unitInfo.SetActiveSkillInfo( playerGameInfo.GetSlotSkillInfo() );
		unitInfo.SetEnchant( playerGameInfo.m_listUnitEnchant );
		
		unitInfo.SetEquipItem( playerGameInfo.m_dicEquipedItemInfo );
		unitInfo.SetArtifactItem( playerGameInfo.m_listArtifact );		// 유물
		unitInfo.SetTitleItem( playerGameInfo.m_dicTitleName );
		
		player.SetUnitInfo( unitInfo );
		player.InitMoveData( vPos, vDir );
		
		player.m_bActive = true;
		
		NGUITools.SetChildLayer( player.transform, LayerMask.NameToLayer("Player") );
		
		return player;
	}
}
