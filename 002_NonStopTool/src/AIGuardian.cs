/*
 * Companion AI. In wait and move states it counts down the attack delay, picks a skill and target,
 * and follows its master when it has no target. It attacks once the delay is over; attack and hit
 * states add nothing.
 */
using UnityEngine;

public class AIGuardian : AI
{
    public AIGuardian(Unit ownerUnit) : base (ownerUnit)
    {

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
        // Runs after SetEnemyTarget because following is skipped while a target is set.
        UpdateFollowMaster();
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
        UpdateFollowMaster();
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

    /// <summary>
    /// While the master is dead or reviving, no target is kept, so the guardian follows instead of
    /// fighting.
    /// </summary>
    protected override void SetEnemyTarget()
    {
        if (m_masterUnit != null)
        {
            if(m_masterUnit.IsDead() || m_masterUnit.IsRevival())
            {
                m_unitAttackTarget = null;
                return;
            }
        }
        base.SetEnemyTarget();
    }
}
