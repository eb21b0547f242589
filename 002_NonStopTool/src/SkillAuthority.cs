/*
 * An attack skill that, once its animation starts, drags each unit in the Hit's target list toward
 * the owner every frame. The attack-hit event stops the pull and applies one hit, without the base
 * combo or hit counting.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;

public class SkillAuthority : SkillAttack
{
	private bool m_bAuthorityStart = true;

	public SkillAuthority( SkillManager owner, Hit hit ) : base( owner, hit )
    {
    }

	public override CommDefine.SKILL_DETAIL_TYPE GetSkillType() 
	{
		return CommDefine.SKILL_DETAIL_TYPE.SDT_AUTHORITY;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );
		m_bAuthorityStart = true;
	}

	public override bool OnUpdate()
	{
		if ( base.OnUpdate() == false || m_bAuthorityStart == false )
		{
			return false;
		}

		List<Unit> listTargets = m_Hit.GetTargetList(this);
		int nCount = listTargets.Count;

		for ( int n = 0; n < nCount; ++n )
		{
			Unit targetUnit = listTargets[n];

			targetUnit.InitState();

			Vector3 monsterDir = ( m_OwnerUnit.GetPosition() - targetUnit.GetPosition() ).normalized;
			// The pull speed is 14 units per second. A unit stays put once its next step would
			// bring it within the two collision radii plus 0.5, which is 1.5 for radii of 0.5
			// each.
			Vector3 updatePosition = targetUnit.GetPosition() + monsterDir * 14 * Time.deltaTime;
			float fDist = Vector3.Distance( m_OwnerUnit.GetPosition(), updatePosition );

			if( fDist <= m_OwnerUnit.GetColRadius() + targetUnit.GetColRadius() + 0.5f )
			{
				continue;
			}

            targetUnit.SetPosition( updatePosition );
		}

		return true;
	}

    public override float GetDamageRate( int nIndex = 0 )
    {
        return m_SkillInfo.GetSkillDamageRate( 0 );
    }

	public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
	{
        m_bAuthorityStart = false;
        m_Hit.StartHit( this );
	}
}
