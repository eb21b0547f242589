/*
 * The attacking state. SetAttackInfo stores the target and skill, and must run before OnStart
 * turns the unit toward the target and hands both to the skill manager. While the skill is active,
 * each update sets the unit's animation speed. When the skill stops, OnEnd switches the owner back
 * to waiting, and OnPostEnd stops the skill.
 */
using UnityEngine;

public class StateAttack : State
{
	SkillManager		m_getSkillManager;
	MoveManager			m_getMoveManager;
	BuffManager			m_getBuffManager;
	
	protected Unit		m_unitAttackTarget;
	protected SkillInfo	m_skillInfo;


	public StateAttack( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
		m_getSkillManager = ownerUnit.GetSkillManager();
		m_getMoveManager = ownerUnit.GetMoveManager();
		m_getBuffManager = ownerUnit.GetBuffManager();
	}

	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_ATTACK;
	}
	
	public override void OnStart()
	{
		base.OnStart();
		m_getMoveManager.Rotation( m_unitAttackTarget );
		m_getSkillManager.UseAttack( m_unitAttackTarget, m_skillInfo );
	}

	public void SetAttackInfo( Unit unitTarget, SkillInfo skillInfo )
	{
		m_unitAttackTarget = unitTarget;
		m_skillInfo = skillInfo;
	}
	
	public override void OnEnd()
	{
		base.OnEnd();

		m_Owner.StateWait();
	}

	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;

		if( false == m_getSkillManager.IsSkillActive() )
		{
			OnEnd();
		}

		// Normal attacks use the unit's attack animation speed. That speed is scaled by the holy
		// bullet key value when a holy bullet item is in use or the holy bullet buff is on. Other
		// skills play at 1.0.
		if( nonstopCommon.CommDefine.SKILL_TYPE.ST_NORMAL == m_skillInfo.GetSkillType() )
		{
			float fAniSpeed = m_OwnerUnit.GetUnitInfo().GetAttackAniSpeed();
			GameItemInfo holyBullet = m_getSkillManager.GetCurUseGameItem();
			if( holyBullet != null && holyBullet.GetGameItemType() == nonstopCommon.CommDefine.GAMEITEM_TYPE.GAT_HOLYBULLET
				|| ( null != m_getBuffManager && m_getBuffManager.IsBuffHollyBullet() ) )
			{
				fAniSpeed *= (float)NonStopDataManager.GetMethod().GetKeyValue( "IngameHolyBulletNormalAttackSpeed" ).m_dValue;
			}

			m_OwnerUnit.SetSpeed( fAniSpeed );
		}
		else
		{
			m_OwnerUnit.SetSpeed( 1.0f );
		}


		return true;
	}

	public override void OnPostEnd()
	{
		base.OnPostEnd();

		m_getSkillManager.StopSkill();
	}
	#region method

	public nonstopCommon.CommDefine.SKILL_TYPE GetCurSkillType()
	{
		// With no skill set, callers see a normal attack.
		if( null == m_skillInfo )
		{
			return nonstopCommon.CommDefine.SKILL_TYPE.ST_NORMAL;
		}

		return m_skillInfo.GetSkillType();
	}

	#endregion;
}
