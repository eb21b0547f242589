/*
 * A passive skill that derives from Skill rather than SkillAttack and starts its hit with no delay
 * as soon as it starts.
 */
using UnityEngine;

public class SkillPassive : Skill
{
	public SkillPassive( SkillManager owner, Hit hit ) : base( owner, hit )
	{
	}
	
	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_PASSIVE;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );

		m_Hit.StartHit( this, 0.0f );
	}
}
