/*
 * Base decision layer for a unit. Each frame, OnUpdate checks that the owner can act and then
 * dispatches on the state manager's current state to hooks that subclasses implement. OnPostUpdate
 * then prunes dead or inactive enemies and a dead aggro target. Subclasses chain the shared
 * helpers in a fixed loop: count down the attack delay, choose a skill with SetUseSkill, choose a
 * target with SetEnemyTarget, then StartAttack either attacks in range or moves toward the target.
 * Enemy and ally lists are filled from outside through AddEnemyUnit and AddAllyUnit, and they are
 * the only pool the target searches read. Init must run before updates, since it caches the unit
 * info and state manager the helpers use.
 */
using System.Collections.Generic;

using UnityEngine;
using nonstopCommon;

public abstract class AI
{
    protected Unit m_ownerUnit;
    /// <summary>
    /// Unit this one follows; when null, UpdateFollowMaster does nothing.
    /// </summary>
    protected Unit m_masterUnit;
    protected UnitInfo m_getOwnerUnitInfo;
    protected StateManager m_getStateManager;
    /// <summary>
    /// Target and skill chosen for the next attack; both are cleared once an attack starts, so a
    /// later frame picks again.
    /// </summary>
    protected Unit m_unitAttackTarget;
	protected SkillInfo m_skillAttack;
    /// <summary>
    /// Unit that provoked this AI, preferred by FindEnemy; cleared when it dies.
    /// </summary>
    protected Unit m_unitAggroTarget;
    /// <summary>
    /// Seconds left before the next attack may start; counted down to 0 and reset from the unit
    /// info after each attack.
    /// </summary>
    protected float m_fAttackDelayTime;
    protected bool m_bInit;
    /// <summary>
    /// Defaults to false, so the base GetUseActiveSkillInfo picks no active skill until
    /// SetUseAutoActiveSkill(true) is called.
    /// </summary>
    protected bool m_bUseAutoActiveSkill;

    protected List<Unit> m_listEnemyList = new List<Unit>();
    protected List<Unit> m_listAllyList = new List<Unit>();

    /// <summary>
    /// Set through SetEvent and read by AIPlayer's override of SendAlramLineMessageEvent.
    /// </summary>
    protected NonStopEventListenerStringParam OnAlramLineMessageEvent;

    public AI(Unit ownerUnit)
    {
        m_ownerUnit = ownerUnit;
    }

    /// <summary>
    /// Caches unit info and state manager before InitState; OnUpdate returns false until this has
    /// run.
    /// </summary>
    public virtual void	Init()
    {
        m_getOwnerUnitInfo = m_ownerUnit.GetUnitInfo();
        m_getStateManager = m_ownerUnit.GetStateManager();
        InitState();
        m_bInit = true;
    }

    public void SetEvent(NonStopEventListenerStringParam alramLineMessageEvent)
    {
        OnAlramLineMessageEvent = alramLineMessageEvent;
    }

    public virtual void InitState()
    {
        m_unitAttackTarget = null;
        m_skillAttack = null;
        m_unitAggroTarget = null;
        m_fAttackDelayTime = 0;
    }

    public void SetMasterUnit(Unit masterUnit)
    {
        m_masterUnit = masterUnit;
    }

    /// <summary>
    /// An owner that is dead, inactive, paused or under a hold-condition buff cannot act; a missing
    /// buff manager counts as no hold buff.
    /// </summary>
    protected bool IsActive()
    {
        if (m_ownerUnit.IsDead() || !m_ownerUnit.m_bActive || m_ownerUnit.IsPause())
        {
            return false;
        }

        if (m_ownerUnit.GetBuffManager() != null && m_ownerUnit.GetBuffManager().IsUseHoldConditionBuff())
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Returns false when the unit cannot act, is not initialized, or is dead or despawning; states
	/// not listed fall through and return true.
	/// </summary>
	public virtual bool OnUpdate()
	{
        if(!IsActive() || !m_bInit)
        {
            return false;
        }

        STATES_TYPE curStateType = m_getStateManager.GetCurStateType();
        switch (curStateType)
		{
		case STATES_TYPE.UST_WAIT:
			OnWaitState();
			break;

		case STATES_TYPE.UST_MOVE:
			OnMoveState();
			break;

		case STATES_TYPE.UST_ATTACK:
			OnAttackState();
			break;

		case STATES_TYPE.UST_HIT:
			OnHitState();
			break;

        case STATES_TYPE.UST_DEAD:
        case STATES_TYPE.UST_DESPAWN:
            return false;
        }

        return true;
    }

    protected abstract void OnWaitState();
    protected abstract void OnMoveState();
    protected abstract void OnAttackState();
    protected abstract void OnHitState();

    public virtual void OnPostUpdate()
    {
        UpdateTarget();
        UpdateAggroTarget();
    }

    /// <summary>
    /// Example: 0.3 left and a 0.5 s frame gives -0.2, clamped to 0, so the subclasses' &lt;= 0
    /// checks allow an attack.
    /// </summary>
    protected void UpdateSkillAttackDelay()
    {
        m_fAttackDelayTime -= Time.deltaTime;
        if (m_fAttackDelayTime <= 0)
        {
            m_fAttackDelayTime = 0;
        }
    }

    /// <summary>
    /// Runs only with a master and no attack target. Beyond the follow distance it warps when at or
    /// past the warp distance, otherwise walks to the master; within 1 unit it stops; between the
    /// two it leaves the state alone.
    /// </summary>
    protected void UpdateFollowMaster()
    {
        if(m_masterUnit == null || m_unitAttackTarget != null)
        {
            return;
        }

        Vector3 masterPosition = m_masterUnit.GetPosition();
        float distance = Vector3.Distance(masterPosition, m_ownerUnit.GetPosition());
        if (distance > NonStopDataManager.GetMethod().GetKeyValue("IngamePlayerFollowDistance").m_dValue)
        {
            if (distance >= NonStopDataManager.GetMethod().GetKeyValue("IngamePetWarpDistance").m_dValue)
            {
                m_ownerUnit.InitState();
                // Places the unit 1.5 units behind the master along the master's facing direction.
                m_ownerUnit.InitMoveData((m_masterUnit.GetPosition() + (m_masterUnit.GetDirection() * (-1.5f))), m_masterUnit.GetDirection());
                m_ownerUnit.GetEffectManager().CreateEffect("hero_revival");
            }
            else
            {
                m_getStateManager.StateMove(m_masterUnit);
            }
        }
        else if (distance <= 1f)
        {
            m_getStateManager.StateWait();
        }
    }

    protected void UpdateTarget()
    {
        // Walks backward so removing an entry does not shift the ones still to be checked.
        for(int i = m_listEnemyList.Count-1; i >= 0; --i)
        {
            if(!m_listEnemyList[i].m_bActive || m_listEnemyList[i].IsDead())
            {
                m_listEnemyList.Remove(m_listEnemyList[i]);
            }
        }
    }

    void UpdateAggroTarget()
    {
        if(m_unitAggroTarget == null)
        {
            return;
        }

        // Only death clears the aggro target; an inactive one is kept.
        if(m_unitAggroTarget.IsDead())
        {
            m_unitAggroTarget = null;
        }
    }

    /// <summary>
    /// Needs both a skill and a target. In range it attacks and clears both; out of range it keeps
    /// them and moves toward the target, retrying on later frames.
    /// </summary>
    protected void StartAttack()
    {
        if (m_skillAttack == null || m_unitAttackTarget == null)
            return;

        float distance = FindUnitFuntion.GetDistanceUnit(m_ownerUnit, m_unitAttackTarget);
        if (distance <= m_skillAttack.GetAttackRange())
        {
            StartAttack(m_unitAttackTarget, m_skillAttack);
            m_skillAttack = null;
            m_unitAttackTarget = null;
        }
        else
        {
            m_getStateManager.StateMove(m_unitAttackTarget);
        }
    }

    /// <summary>
    /// Refuses while an active skill is already being cast, then takes the first usable active
    /// skill in list order; StartAttack may move toward the target rather than attack at once.
    /// </summary>
    public virtual void UseActiveSkill()
    {
        if (!IsActive())
            return;

        State state = m_getStateManager.GetCurState();
        if (state.GetStateType() == STATES_TYPE.UST_ATTACK)
        {
            StateAttack stateAttack = (StateAttack)state;
            if (stateAttack.GetCurSkillType() == CommDefine.SKILL_TYPE.ST_ACTIVE)
            {
                return;
            }
        }

        List<SkillInfo> activeSkilllList = m_getOwnerUnitInfo.GetActiveSkills();
        for (int i = 0, iCount = activeSkilllList.Count; i < iCount; ++i)
        {
            var skillInfo = activeSkilllList[i];
            if (skillInfo.IsUsable())
            {
                m_skillAttack = skillInfo;
                SetEnemyTarget();
                StartAttack();
                return;
            }
        }
    }

    /// <summary>
    /// Casts a specific active skill by index right away. Returns false if the unit cannot act, an
    /// active skill is already running, no usable skill has that index, or a dash skill has its
    /// target out of range.
    /// </summary>
    public virtual bool UseActiveSkill(int nIndex)
    {
        if (!IsActive())
            return false;

        State state = m_getStateManager.GetCurState();
        if (state.GetStateType() == STATES_TYPE.UST_ATTACK)
        {
            StateAttack stateAttack = (StateAttack)state;
            if (stateAttack.GetCurSkillType() == CommDefine.SKILL_TYPE.ST_ACTIVE)
            {
                return false;
            }
        }

        List<SkillInfo> activeSkilllList = m_getOwnerUnitInfo.GetActiveSkills();
        for (int i = 0, iCount = activeSkilllList.Count; i < iCount; ++i)
        {
            var skillInfo = activeSkilllList[i];
            if (skillInfo.GetSkillIndex() == nIndex && skillInfo.IsUsable())
            {
                m_skillAttack = skillInfo;

                SetEnemyTarget();

                if (m_unitAttackTarget != null)
                {
                    float distance = FindUnitFuntion.GetDistanceUnit(m_ownerUnit, m_unitAttackTarget);
                    // An out-of-range target is dropped, so a non-dash skill is cast with no
                    // target instead of moving toward it; a dash needs its target, so it is
                    // refused with a message.
                    if (distance > m_skillAttack.GetAttackRange())
                    {
                        m_unitAttackTarget = null;
                        if (skillInfo.GetSkillDetailType() == CommDefine.SKILL_DETAIL_TYPE.SDT_DASH)
                        {
                            m_skillAttack = null;
                            m_unitAttackTarget = null;
                            SendAlramLineMessageEvent(NonStopDataManager.ToLocalize("$strKey_UI_Message_Skill_CanNotUse"));
                            return false;
                        }
                    }
                }

                // Also reached when no target was found, in which case the skill starts with a
                // null target.
                StartAttack(m_unitAttackTarget, skillInfo);
                m_skillAttack = null;
                m_unitAttackTarget = null;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Enters the attack state, marks the skill as used on the unit info, then restarts the attack
    /// delay from the unit's attack delay time.
    /// </summary>
    void StartAttack(Unit unitTarget, SkillInfo skillInfo)
    {
        m_getStateManager.StateAttack(unitTarget, skillInfo);
        m_getOwnerUnitInfo.UseSkill(skillInfo.GetSkillIndex());

        m_fAttackDelayTime = m_getOwnerUnitInfo.GetAttackDelayTime();
    }

    /// <summary>
    /// Keeps an already chosen skill; otherwise prefers an active skill from GetUseActiveSkillInfo
    /// and falls back to the normal skill.
    /// </summary>
    protected void SetUseSkill()
    {
        if (m_skillAttack != null)
            return;

        m_skillAttack = GetUseActiveSkillInfo();
        if (m_skillAttack != null)
            return;

        m_skillAttack = GetUseSkillInfo();
    }

    private SkillInfo GetUseSkillInfo()
    {
        return m_getOwnerUnitInfo.GetNormalSkill();
    }

    /// <summary>
    /// Returns the first auto-usable active skill, or null when none qualifies or auto use is off.
    /// </summary>
    protected virtual SkillInfo GetUseActiveSkillInfo()
    {
        List<SkillInfo> activeSkilllList = m_getOwnerUnitInfo.GetActiveSkills();
        for (int i = 0, iCount = activeSkilllList.Count; i < iCount; ++i)
        {
            if (activeSkilllList[i].IsAutoUsable() && m_bUseAutoActiveSkill)
            {
                return activeSkilllList[i];
            }
        }
        return null;
    }

    public void SetUseAutoActiveSkill(bool bUse)
    {
        m_bUseAutoActiveSkill = bUse;
    }

    public virtual void AddEnemyUnit(Unit unitEnemy)
    {
        m_listEnemyList.Add(unitEnemy);
    }

    public virtual void AddAllyUnit(Unit unitAlly)
    {
        m_listAllyList.Add(unitAlly);
    }

    public virtual void DelUnit(Unit unitTarget)
    {
        DellUnit(m_listEnemyList, unitTarget);
        DellUnit(m_listAllyList, unitTarget);
    }

    /// <summary>
    /// Removes one matching entry and stops, so a unit added twice is still listed once after a
    /// delete.
    /// </summary>
    protected virtual void DellUnit(List<Unit> listUnit, Unit unitTarget)
    {
        for (int i = listUnit.Count - 1; i >= 0; --i)
        {
            if (listUnit[i] == unitTarget)
            {
                listUnit.Remove(listUnit[i]);
                return;
            }
        }
    }

    public bool CheckEnemyUnit(Unit unit)
    {
        return CheckUnit(m_listEnemyList, unit);
    }

    public bool CheckAllyUnit(Unit unit)
    {
        return CheckUnit(m_listAllyList, unit);
    }

    protected bool CheckUnit(List<Unit> listUnit, Unit unitTarget)
    {
        for (int i = 0, iCount = listUnit.Count; i < iCount; ++i)
        {
            if (listUnit[i] == unitTarget)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Self-target skills aim at the owner, ally skills at the nearest ally, and every other target
    /// type at an enemy.
    /// </summary>
    protected virtual void SetEnemyTarget()
    {
        if (m_skillAttack == null)
            return;

        if (m_skillAttack.GetAttackTargetType() == CommDefine.SKILL_ATTACK_TARGET_TYPE.SATT_MINE)
        {
            m_unitAttackTarget = m_ownerUnit;
        }
        else if (m_skillAttack.GetAttackTargetType() == CommDefine.SKILL_ATTACK_TARGET_TYPE.SATT_ALLY)
        {
            m_unitAttackTarget = FindAlly();
        }
        else
        {
            m_unitAttackTarget = FindEnemy();
        }
    }

    protected virtual Unit FindAlly()
    {
        // 멀리서도 알아서 가도록 일단 큰 수값으로 설정
        return FindNearDistanceUnit(m_listAllyList, 10000);
    }

    /// <summary>
    /// Order of preference: a nearby enemy with an aggro buff, then the aggro target, then the
    /// nearest enemy within find distance.
    /// </summary>
    protected virtual Unit FindEnemy()
    {
        Unit unitResult = null;

        // 어그로 맞은 타겟 찾기
        unitResult = FindAggroUnit(m_listEnemyList);
        if (unitResult != null)
            return unitResult;

        int nExceptType = 0;
        // Bit mask with the monster net-group bit set, passed as the except type to the
        // nearest-unit search.
        BitwiseOperation.SetBitSet(ref nExceptType, (int)UNIT_NETGROUP_TYPE.UNGT_MONSTER);

        // 직접 맞은놈
        if (m_unitAggroTarget != null)
        {
            // A clone that provoked this unit redirects to its living master; a clone whose master
            // is missing or dead is skipped in favor of the nearest search.
            if (m_unitAggroTarget.GetMasterUnit() != null && !m_unitAggroTarget.GetMasterUnit().IsDead() &&
                m_unitAggroTarget.GetUnitType() == UNIT_TYPE.UT_CLONEONESELF)
            {
                return m_unitAggroTarget.GetMasterUnit();
            }

            if (m_unitAggroTarget.GetUnitType() != UNIT_TYPE.UT_CLONEONESELF)
            {
                return m_unitAggroTarget;
            }
        }


        return FindNearDistanceUnit(m_listEnemyList, m_getOwnerUnitInfo.GetFindEnemyDistance(), nExceptType);
    }

    /// <summary>
    /// Among units within find distance, in the order the search returns them, returns the first
    /// active one with an aggro buff.
    /// </summary>
    protected Unit FindAggroUnit(List<Unit> listUnit)
    {
        List<Unit> listResult = FindUnitFuntion.GetFindNearUnits(listUnit, m_ownerUnit, m_getOwnerUnitInfo.GetFindEnemyDistance());
        for (int i = 0, iCount = listResult.Count; i < iCount; ++i)
        {
            Unit unit = listResult[i];
            if (unit.m_bActive && unit.GetBuffManager() != null && unit.GetBuffManager().IsAggro())
            {
                return unit;
            }
        }
        return null;
    }

    protected Unit FindNearDistanceUnit(List<Unit> listUnit, float fInRange, int nExceptType = 0)
    {
        return FindUnitFuntion.GetFindNearUnit(listUnit, m_ownerUnit, fInRange, null, nExceptType);
    }

    /// <summary>
    /// Clears both lists; a target or aggro target already chosen is not reset here.
    /// </summary>
    public void OnInitTargetList()
    {
        m_listEnemyList.Clear();
        m_listAllyList.Clear();
    }

    /// <summary>
    /// No-op here; AIMonster overrides it to take aggro from nearby hits.
    /// </summary>
    public virtual void OnHitAlarm(Unit unit, Unit unitAttacker)
    {
    }

    /// <summary>
    /// No-op here; AIPlayer forwards the message to the listener given to SetEvent.
    /// </summary>
    protected virtual void SendAlramLineMessageEvent(string strMessage)
    {
    }

    /// <summary>
    /// Returns the live list, so changes made by callers alter what this AI targets.
    /// </summary>
    public List<Unit> GetEnemyList()
    {
        return m_listEnemyList;
    }

    public List<Unit> GetAllyList()
    {
        return m_listAllyList;
    }
}
