/*
 * Represents another player's unit in player-versus-player play, built from lists passed in rather
 * than from the local player's progress. Each setter clears its own collection, rebuilds it from
 * table rows, and then recalculates abilities through CalAbilityInfo. The shown nickname replaces
 * the unit's view name.
 */
using System.Collections.Generic;

public class PKUnitInfo : PlayerUnitInfo
{
	private string				m_strNickName;

	//------------------------------------------------------------------------------------------------
	public PKUnitInfo()
	{

	}

	//------------------------------------------------------------------------------------------------
	public void SetNickName( string strNickName )
	{
		m_strNickName = strNickName;
	}

	//------------------------------------------------------------------------------------------------
	public override void SetLearnSkillInfo( List<PlayerSkillInfo> listLearnSkill )
	{
	}

	//------------------------------------------------------------------------------------------------
	public override void SetActiveSkillInfo( CSkillSlotInfo[] slotActiveSkill )
	{
		// Only the equipped list is cleared here. m_listLearnSkill keeps its earlier entries, and
		// each call appends to it.
		m_listEquipedActiveSkill.Clear();
		for( int i = 0; i < slotActiveSkill.Length; ++i )
		{
			// A skill index of 0 marks an empty slot, so that slot adds nothing to either list.
			if( slotActiveSkill[i].m_nSkillIndex == 0 )
			{
				continue;
			}

			PlayerSkillInfo info = new PlayerSkillInfo();
			// The skill row has to be loaded before the rune. SetRuneInfo loads the rune's skill
			// row and passes it to the base SetInfo.
			info.SetInfo( slotActiveSkill[i].m_nSkillIndex );
			info.SetRuneInfo( slotActiveSkill[i].m_nSelectRuneIndex );
			m_listLearnSkill.Add( info );
			m_listEquipedActiveSkill.Add( info );
		}
	}
	
	//------------------------------------------------------------------------------------------------
	public void SetEnchant( BasePlayerInfo pkPlayerInfo )
	{
        // Clears every unit enchant before recomputing, so this unit's abilities include no
        // enchant bonuses.
        m_listUnitEnchant.Clear();

		CalAbilityInfo();
	}
	//------------------------------------------------------------------------------------------------
	public void SetEquipItem( List<CEquipItemInfo> listEquiped )
	{
		m_dicEquipedItemInfo.Clear();
		for( int i = 0, icnt = listEquiped.Count; i < icnt; ++i )
		{
            nonstopCommon.Data.rtDataEquip rtEquip = (nonstopCommon.Data.rtDataEquip)NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Equip, listEquiped[i].m_nDataIndex );
			// The item is rebuilt from its Equip table row and the given base info; the cast
			// throws if CreateItemInfo returns anything other than an EquipItemInfo.
			EquipItemInfo info = (EquipItemInfo)UnitySingleton<PlayerGameInfo>.Instance.CreateItemInfo( rtEquip, listEquiped[i] );
			info.SetEquiped( true );
			// Items are keyed by detail type, so two items of the same detail type make
			// Dictionary.Add throw ArgumentException.
			m_dicEquipedItemInfo.Add( rtEquip.m_equipDetailType, info );
		}

		CalAbilityInfo();
	}
	//------------------------------------------------------------------------------------------------
	public void SetArtifactItem( List<CItemBaseInfo> listArtifact )
	{
		m_listArtifact.Clear();
		for( int i = 0, icnt = listArtifact.Count; i < icnt; ++i )
		{
            nonstopCommon.Data.rtDataArtifact rtArtifact = (nonstopCommon.Data.rtDataArtifact)NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Artifact, listArtifact[i].m_nDataIndex );
			ArtifactItemInfo info = (ArtifactItemInfo)UnitySingleton<PlayerGameInfo>.Instance.CreateItemInfo( rtArtifact, listArtifact[i] );
			info.SetEquiped( true );
			m_listArtifact.Add( info );
		}

		CalAbilityInfo();
	}
	//------------------------------------------------------------------------------------------------
	public override string GetUnitViewName()
	{
		return m_strNickName;
	}
}
