/*
 * Monster-derived AI whose wait and move states only count down the delay, pick a skill and
 * target, and attack. It has no patrol or ally assistance, and its hit state does not record the
 * attacker.
 */
using UnityEngine;

public class AIPK : AIMonster
{
    public AIPK(Unit ownerUnit) : base(ownerUnit)
    {
        // Auto active skill use is on from creation.
        m_bUseAutoActiveSkill = true;
    }

    public override void InitState()
    {
        base.InitState();
    }

    public override bool OnUpdate()
    {
        base.OnUpdate();

        return true;
    }

    protected override void OnWaitState()
    {
        UpdateSkillAttackDelay();
        SetUseSkill();
        SetEnemyTarget();
        if (m_fAttackDelayTime <= 0)
        {
            StartAttack();
        }
    }

    protected override void OnMoveState()
    {
        UpdateSkillAttackDelay();
        SetUseSkill();
        SetEnemyTarget();
        if (m_fAttackDelayTime <= 0)
        {
            StartAttack();
        }
    }

    protected override void OnAttackState()
    {

    }

    protected override void OnHitState()
    {

    }
}
