/*
 * Monster AI. While waiting, it patrols to random reachable points, picks up aggro from allies
 * being hit, and chases or attacks; while moving, it only attacks when the delay allows. Being
 * hit, or an ally within assist range being hit, sets the aggro target that FindEnemy prefers.
 * Active skills are chosen by the monster usability check rather than the auto-use flag.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

public class AIMonster : AI
{
    /// <summary>
    /// Seconds until the next patrol move; re-rolled between 0 and 5 after each pick.
    /// </summary>
    protected float m_fPatrolWaitTime;
    public AIMonster(Unit ownerUnit) : base(ownerUnit)
    {

    }

    public override void InitState()
    {
        base.InitState();

        // A random start means monsters created together do not all start patrolling on the same
        // frame.
        m_fPatrolWaitTime = Random.Range(0f, 5f);
    }

    public override bool OnUpdate()
    {
        base.OnUpdate();

        return true;
    }

    protected override void OnWaitState()
    {
        UpdatePatrol();
        FindAllyAttack();
        UpdateSkillAttackDelay();
        SetUseSkill();
        SetEnemyTarget();

        // Attacks when the delay is over, or when the chosen skill may be used at once regardless
        // of the delay.
        if (m_fAttackDelayTime <= 0 || (m_skillAttack != null && (m_skillAttack.CheckUsableImmediatelyMonsterActiveSkill()) == true))
        {
            StartAttack();
        }
        else if (m_unitAttackTarget != null && m_skillAttack != null)
        {
            float distance = FindUnitFuntion.GetDistanceUnit(m_ownerUnit, m_unitAttackTarget);
            // Chases only beyond twice the skill range: with range 3, a target 7 away triggers a
            // move, while one 5 away is left alone until the delay runs out.
            if (distance > m_skillAttack.GetAttackRange() * 2f)
            {
                m_getStateManager.StateMove(m_unitAttackTarget);
            }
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
        // Assumes the current state object is a StateHit; its attacker becomes the aggro target.
        StateHit state = (StateHit)m_getStateManager.GetCurState();
        m_unitAggroTarget = state.GetAttacker();
    }

    protected void FindAllyAttack()
    {
        // A find distance of 0 turns off ally assistance.
        if (m_getOwnerUnitInfo.GetFindAllyAttackDistance() == 0f)
            return;

        List<Unit> listFind = FindUnitFuntion.GetFindNearUnits(m_listAllyList, m_ownerUnit, m_getOwnerUnitInfo.GetFindAllyAttackDistance());
        for (int i = 0, iCount = listFind.Count; i < iCount; ++i)
        {
            Unit unit = listFind[i];
            // Allies being hit or dead pass their attacker on; when there are several, the last
            // one in the list wins.
            if (unit.GetStateManager().GetCurStateType() == STATES_TYPE.UST_HIT || unit.GetStateManager().GetCurStateType() == STATES_TYPE.UST_DEAD)
            {
                StateDmg stateHit = (StateDmg)unit.GetStateManager().GetCurState();
                m_unitAggroTarget = stateHit.GetAttacker();
            }
        }
    }

    protected void UpdatePatrol()
    {
        // Bosses never patrol, and no patrol happens while there is a target or an aggro target.
        if (m_ownerUnit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_BOSS)
            return;

        if (m_unitAttackTarget != null || m_unitAggroTarget != null)
            return;

        m_fPatrolWaitTime -= Time.deltaTime;
        if (m_fPatrolWaitTime <= 0)
        {
            m_fPatrolWaitTime = Random.Range(0f, 5f);

            float distance = Random.Range(2f, 10f);
            Vector3 position = TelrariaFuntion.GetRandomRoundPosition3D(m_ownerUnit.GetPosition(), distance);
			NavMeshHit hit = new NavMeshHit();
			// NavMesh.Raycast returns true when the nav mesh blocks the straight line, so the move
			// happens only if the point is directly reachable; otherwise the unit waits another
			// random interval.
			if (!NavMesh.Raycast(m_ownerUnit.GetPosition(), position, out hit, byte.MaxValue))
				m_getStateManager.StateMove(position, 1);
        }
    }

    /// <summary>
    /// Takes the first active skill that passes the monster check, regardless of
    /// m_bUseAutoActiveSkill.
    /// </summary>
    protected override SkillInfo GetUseActiveSkillInfo()
    {
        List<SkillInfo> activeSkilllList = m_getOwnerUnitInfo.GetActiveSkills();
        for (int i = 0, iCount = activeSkilllList.Count; i < iCount; ++i)
        {
            SkillInfo skillInfo = activeSkilllList[i];

            if (skillInfo.IsMonsterActiveSkillUsable())
            {
                return activeSkilllList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Called when another unit is hit. If that unit is within ally-attack distance of this one,
    /// its attacker becomes the aggro target. Returns early if Init has not yet cached the unit
    /// info.
    /// </summary>
    public override void OnHitAlarm(Unit unit, Unit unitAttacker)
    {
        if (m_getOwnerUnitInfo == null)
        {
            return;
        }

        float distance = Vector3.Distance(unit.GetPosition(), m_ownerUnit.GetPosition());
        if (distance <= m_getOwnerUnitInfo.GetFindAllyAttackDistance())
        {
            m_unitAggroTarget = unitAttacker;
        }
    }
}
