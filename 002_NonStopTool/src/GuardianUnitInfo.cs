/*
 * Builds a guardian's level-scaled combat stats from its data table row. SetInfo stores the row
 * and the level first, so both are already set when the inherited SetInfo call runs and when
 * SetBaseAbilityInfo reads them. Each stat is computed from global key values and the number of
 * levels above 1, then multiplied by the guardian row's apply rate for that stat. SetAbilityInfo
 * can later overwrite the attack value with an owner unit's attack.
 */
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class GuardianUnitInfo : ActorUnitInfo
{
	protected nonstopCommon.Data.rtDataGuardian			m_rtGuardianData;

	protected int						m_nLevel;

	public GuardianUnitInfo()
	{
	}
	//------------------------------------------------------------------------------------------------
	public void SetInfo( rtDataGuardian rtGuardianData, int nLevel )
	{
		m_rtGuardianData = rtGuardianData;
		m_nLevel = nLevel;
		
		SetInfo( rtGuardianData );
	}

	//------------------------------------------------------------------------------------------------
	protected override void SetBaseAbilityInfo()
	{
		base.SetBaseAbilityInfo();

		// Only levels above the first add growth: level 1 gives 0 and level 5 gives 4.
		float fAddedLevel = m_nLevel - 1;
		
		CalUnitAbility( MainAbilityType.MAT_Attack, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_Defence, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_SkillAttack, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_HP, fAddedLevel );
	}
	//------------------------------------------------------------------------------------------------
	private void CalUnitAbility( MainAbilityType mainAbilityType, float fAddedLevel )
	{				
		if( mainAbilityType == (byte)MainAbilityType.MAT_Attack )
		{
			m_UnitAbilityInfo.m_dAttackValue = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyAttackMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyAttackUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyAttackUpValueRatePerLevel" ).m_dValue );

			// An apply rate of 1.0 keeps the shared base, 2.0 doubles it, and 0 zeroes the stat.
			m_UnitAbilityInfo.m_dAttackValue *= m_rtGuardianData.m_AttackApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_HP )
		{			
			m_UnitAbilityInfo.m_dMaxHp = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dMaxHp *= m_rtGuardianData.m_HPApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_SkillAttack )
		{
			m_UnitAbilityInfo.m_dSkillAttackValue = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dSkillAttackValue *= m_rtGuardianData.m_SkillAttackApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_Defence )
		{
			m_UnitAbilityInfo.m_dDefenceValue = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dDefenceValue *= m_rtGuardianData.m_DefenceApplyRate;
		}
    }
	//------------------------------------------------------------------------------------------------
	public virtual void SetAbilityInfo( UnitInfo ownerUnitInfo )
	{
		m_UnitAbilityInfo.m_dAttackValue = ownerUnitInfo.GetAttackValue();	
	}

	public override int GetLevel()
	{
		return m_nLevel;
	}
}
