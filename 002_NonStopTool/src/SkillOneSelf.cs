/*
 * A skill aimed at its own user: it adds nothing to the base attack's start and update, and
 * reports zero hits through GetHitCount.
 */
using UnityEngine;

public class SkillOneSelf : SkillAttack
{
	public SkillOneSelf( SkillManager owner, Hit hit ) : base( owner, hit )
	{
	}

	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_ONESELF;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );
	}
	
	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;

		return true;
	}

	public override int GetHitCount()
	{
		return 0;
	}
}
