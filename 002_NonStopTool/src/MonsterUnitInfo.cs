/*
 * Computes a monster's combat stats from its level and its enemy table row. It uses the same
 * global key formula as GuardianUnitInfo, plus a cached reward gold amount. SetInfo stores the
 * level and the row before the inherited SetInfo call, because SetBaseAbilityInfo reads both.
 * Extra abilities come from two parallel arrays in the row. Each active skill is given the
 * monster's current HP ratio on every update. ChangeLevel swaps the level and then reruns the full
 * ability calculation.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class MonsterUnitInfo : ActorUnitInfo
{
	protected rtDataEnemy				m_rtMonsterData;

	protected int						m_nLevel;
	/// <summary>
	/// Worked out once in SetBaseAbilityInfo from the added level and the row's gold rate;
	/// GetUnitRewardGold returns this stored value.
	/// </summary>
	protected double					m_dRewardGold;
	
	//------------------------------------------------------------------------------------------------
	public MonsterUnitInfo()
	{
	}

	//------------------------------------------------------------------------------------------------
	public void SetInfo( rtDataEnemy rtMonsterData, int nLevel )
	{
		m_rtMonsterData = rtMonsterData;

		m_nLevel = nLevel;
		
		SetInfo( m_rtMonsterData );
	}

	//------------------------------------------------------------------------------------------------
	protected override void SetBaseAbilityInfo()
	{
		base.SetBaseAbilityInfo();

		// Level 1 gives 0 added levels and level 10 gives 9. The same value drives both the stats
		// and the reward gold.
		float fAddedLevel = m_nLevel - 1;
		
		CalUnitAbility( MainAbilityType.MAT_Attack, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_Defence, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_SkillAttack, fAddedLevel );
		CalUnitAbility( MainAbilityType.MAT_HP, fAddedLevel );
		
		m_dRewardGold = RewardManager.GetMonsterRewardGold( fAddedLevel, m_rtMonsterData.m_RewardGoldApplyRate );
	}
	//------------------------------------------------------------------------------------------------
	protected override void CalUnitEnchantAbilityInfo()
	{
		// A row without an ability type list adds no extra abilities.
		if( m_rtMonsterData.m_AbilityTypeList == null )
		{
			return;
		}

		// The value list is read at the same index as the type list, so it must be at least as
		// long. A shorter value list throws IndexOutOfRangeException.
		for( int i = 0, icnt = m_rtMonsterData.m_AbilityTypeList.Length; i < icnt; ++i )
		{
			stAbilityInfo info;
			info.m_eAbilityType = m_rtMonsterData.m_AbilityTypeList[i];
			info.m_fValue = m_rtMonsterData.m_AbilityValueList[i];

			m_AbilityInfo.AddAbilityInfo( info );
		}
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

			m_UnitAbilityInfo.m_dAttackValue *= m_rtMonsterData.m_AttackApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_HP )
		{			
			m_UnitAbilityInfo.m_dMaxHp = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyHpUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dMaxHp *= m_rtMonsterData.m_HPApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_SkillAttack )
		{
			m_UnitAbilityInfo.m_dSkillAttackValue = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliySkillAttackUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dSkillAttackValue *= m_rtMonsterData.m_SkillAttackApplyRate;
		}
		else if( mainAbilityType == MainAbilityType.MAT_Defence )
		{
			m_UnitAbilityInfo.m_dDefenceValue = GlobalFuntion.CalAbility( fAddedLevel, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceMinValue" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceUpValuePerLevel" ).m_dValue, 
				NonStopDataManager.GetMethod().GetKeyValue( "MonsterBaseAbiliyDefenceUpValueRatePerLevel" ).m_dValue );
			
			m_UnitAbilityInfo.m_dDefenceValue *= m_rtMonsterData.m_DefenceApplyRate;
		}
    }
	
	//------------------------------------------------------------------------------------------------
	protected override void UpdateSkill()
	{
		// A monster may have no normal skill, so that update is skipped when the field is null.
		if( m_NormalSkill != null )
		{
			m_NormalSkill.OnUpdate();
		}

		int nActiveSkillCount = m_listActiveSkill.Count;
		for( int i = 0; i < nActiveSkillCount; ++i )
		{
			SkillInfo skill = m_listActiveSkill[i];
			skill.OnUpdate();
			// The ratio is set after each skill's OnUpdate. For example, 300 current HP against
			// 1200 max gives 0.25.
			skill.SetMonsterHpRate( (float)(GetCurHp() / GetMaxHp()) );
		}
	}

	//------------------------------------------------------------------------------------------------
	public override int GetLevel()
	{
		return m_nLevel;
	}
	//------------------------------------------------------------------------------------------------
	public override float GetUnitRewardExpRate()
	{
		return m_rtMonsterData.m_fExpRate;
	}
	//------------------------------------------------------------------------------------------------
	public override float GetUnitRewardGoldApplyRate()
	{
		return m_rtMonsterData.m_RewardGoldApplyRate;
	}
	//------------------------------------------------------------------------------------------------
	public override double GetUnitRewardGold()
	{
		return m_dRewardGold;
	}
	//------------------------------------------------------------------------------------------------
	public override int GetUnitGamePoint()
	{
		return m_rtMonsterData.m_gamePoint;
	}
	//------------------------------------------------------------------------------------------------
	public override Color GetUnitNameColor()
	{
		// Only a positive value is turned into a color. Zero or a negative value gives white, and
		// alpha is forced to 1 so the name is always drawn opaque.
		if( m_rtMonsterData.m_nRGBNameColor > 0 )
		{
			Color color = TelrariaMath.IntToColor( m_rtMonsterData.m_nRGBNameColor );		
			color.a = 1.0f;
			return color;
		}

		return Color.white;
	}

	//------------------------------------------------------------------------------------------------
	public MONSTER_TYPE GetMonsterType()
	{
		return m_rtMonsterData.m_MonsterType;
	}

	//------------------------------------------------------------------------------------------------
	public override void ChangeLevel( int nNextLevel )
	{
		// The level is stored before recomputing, because the calculation reads m_nLevel.
		m_nLevel = nNextLevel;

		CalAbilityInfo();
	}
}
