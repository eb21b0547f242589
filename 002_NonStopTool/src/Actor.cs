/*
 * Actor builds on Unit, adding state, skill, buff and hit-delay managers plus an optional AI, and
 * routes combat events through them. CreateManager must run before InitManager, because
 * InitManager initializes the managers that CreateManager constructs. Each unpaused frame,
 * OnUpdate ticks the managers and reports HP to the gauge listener. A hit goes one of three ways:
 * it is queued in HitDelayManager, it applies only buffs through OnBuff, or it is priced by
 * CalHitDamage and applied by Damage. Damage lowers HP and then either calls OnDead or enters the
 * hit state. AddTargetUnit sorts nearby units into the AI's enemy and ally lists by unit type.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;



public class Actor : Unit
{
    protected BuffManager m_BuffManager;
    protected StateManager m_StateManager;
    protected SkillManager m_SkillManager;
    protected HitDelayManager m_HitDelayManager;
    /// <summary>
    /// May stay null: every method here checks it before use, so an actor without AI skips AI
    /// updates, and CheckEnemyUnit and CheckAllyUnit then return false for every unit.
    /// </summary>
    public AI m_AI;

    /// <summary>
    /// Set through SetMasterUnit; when non-null, its detail type is copied into this actor.
    /// </summary>
    protected Unit m_masterUnit = null;

    /// <summary>
    /// SetEvent fills these by assignment rather than subscription, and each call site checks for
    /// null, so an unset listener is simply skipped.
    /// </summary>
    protected event NonStopEventListenerDamageParam OnDamageEvent;
    protected event NonStopEventListenerHealParam OnHealEvent;
    protected event NonStopEventListenerHPGageParam OnHPGageEvent;
    protected event NonStopEventListenerUnitHitInfoParam OnDeadEvent;

    protected override void CreateManager()
    {
        base.CreateManager();

        // Only movement and buffs are initialized here; state, skill and hit-delay managers are
        // initialized later, in InitManager.
        m_MoveManager = new GameMoveManager();
        m_StateManager = new StateManager();
        m_SkillManager = new SkillManager();
        m_BuffManager = new BuffManager();
        m_HitDelayManager = new HitDelayManager();

        // The move manager gets the capsule and sphere colliders found on this unit's transform.
        m_MoveManager.Init(this, m_Trans.GetComponent<CapsuleCollider>(), m_Trans.GetComponent<SphereCollider>());
        m_MoveManager.InitMove(GetPosition(), GetDirection());

        m_BuffManager.Init(this);
    }

    protected override void InitManager()
    {
        base.InitManager();

        m_StateManager.Init(this);
        m_StateManager.StateWait();
        
        m_SkillManager.Init(this);
        m_HitDelayManager.Init(this);

        if (m_AI != null)
        {
            m_AI.Init();
        }
    }

    /// <summary>
    /// Returns the state machine to wait and lets the AI reset its own state.
    /// </summary>
    public override void InitState()
    {
        base.InitState();

        m_StateManager.StateWait();

        if (m_AI != null)
        {
            m_AI.InitState();
        }
    }

    /// <summary>
    /// Replaces any previously set listeners; passing null for one disables that notification.
    /// </summary>
    public void SetEvent(NonStopEventListenerDamageParam damageEvent, NonStopEventListenerHealParam healEvent, NonStopEventListenerHPGageParam hpGageEvent, NonStopEventListenerUnitHitInfoParam deadEvent)
    {
        OnDamageEvent = damageEvent;
        OnHealEvent = healEvent;
        OnHPGageEvent = hpGageEvent;
        OnDeadEvent = deadEvent;
    }

    protected override UnitAnimationEvent CreateAniEvent()
    {
        return new ActorAnimationEvent();
    }

    
   
    public override void OnUpdate(GameModePhase modePhase)
    {
        base.OnUpdate(modePhase);

        // While paused, only the base update runs; no manager ticks and no HP gauge event.
        if (IsPause())
        {
            return;
        }

        // Movement and AI run only in phases from Ready to Warp; AI only in Play. State,
        // skill and buff managers still tick outside that range.
        if ((modePhase >= GameModePhase.GMP_Ready) && (modePhase <= GameModePhase.GMP_Warp))
        {
            m_MoveManager.OnUpdate();
            if (m_AI != null && modePhase == GameModePhase.GMP_Play)
            {
                m_AI.OnUpdate();
            }
        }

        m_StateManager.OnUpdate();
        m_SkillManager.OnUpdate();
        m_BuffManager.OnUpdate();
        m_HitDelayManager.OnUpdate();

        // Fires every unpaused frame with the current and max HP, not only when HP changes.
        if (OnHPGageEvent != null)
        {
            OnHPGageEvent(this, m_UnitInfo.GetCurHp(), m_UnitInfo.GetMaxHp());
        }
    }

    public override void OnPostUpdate()
    {
        base.OnPostUpdate();

        if (m_AI != null)
        {
            m_AI.OnPostUpdate();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        m_SkillManager.OnDestroy();
    }

    public override void OnSpawn()
    {
        base.OnSpawn();
        
        SkillInfo spawnSkill = m_UnitInfo.GetSpawnSkill();
        if(spawnSkill != null)
        {
            m_StateManager.StateSpawn(spawnSkill);
        }
    }

    /// <summary>
    /// Sets the dead flag first, so the IsDead guards in OnHit and OnDotHit reject later hits. The
    /// death listener runs before buffs are cleared and skills are told of the death.
    /// </summary>
    public override void OnDead(HitInfo hitInfo)
    {
        m_bDead = true;
        if (OnDeadEvent != null)
        {
            OnDeadEvent(this, hitInfo);
        }

        m_BuffManager.OnAllBuffClear();
        m_SkillManager.OnDead();

        if (m_AI != null)
        {
            m_AI.OnInitTargetList();
        }
    }

    /// <summary>
    /// Does the same cleanup as OnDead but neither sets the dead flag nor fires the death listener.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        m_BuffManager.OnAllBuffClear();
        m_SkillManager.OnDead();
        if (m_AI != null)
        {
            m_AI.OnInitTargetList();
        }
    }

    /// <summary>
    /// With a despawn skill, the state machine plays the despawn. Without one, a named effect is
    /// pooled at the current position and the unit is flagged hidden at once.
    /// </summary>
    public override void OnDeSpawn()
    {
        SkillInfo despawnSkill = m_UnitInfo.GetDespawnSkill();
        if(despawnSkill != null)
        {
            m_StateManager.StateDespawn(despawnSkill);
        }
        else
        {
            EffectManager.AddEffectInPool("hero_revival", GetPosition(), Quaternion.identity);
            m_bDeadHide = true;
        }
        
    }

    public override void OnPause(bool bPause)
    {
        base.OnPause(bPause);
        m_SkillManager.SetPause(bPause);
    }

    public override void OnRevival()
    {
        base.OnRevival();
        m_StateManager.StateRevival();
    }

	public virtual void OnRebirth()
	{
	}

    public virtual void OnWin()
    {
    }

    /// <summary>
    /// Worked example: HP 100 and damage 30 leave 70, so the actor enters the hit state and, for a
    /// non-buff hit, buffs react. Damage 120 leaves -20, so OnDead runs instead.
    /// </summary>
    private void Damage(HitInfo hitInfo, double dDamage)
    {
        m_UnitInfo.AddHp(-dDamage);

        if (OnDamageEvent != null)
        {
            OnDamageEvent(this, dDamage, DAMAGE_TYPE.DT_NORMAL);
        }

        // HitInfo is a struct (OnDotHit fills one without new), so this write is seen by the calls
        // below but not by the caller's copy.
        hitInfo.dFinalDamageValue = dDamage;
        
        // Exactly zero HP also counts as death.
        if (m_UnitInfo.GetCurHp() <= 0.0f)
        {
            OnDead(hitInfo);
        }
        else
        {
            m_StateManager.StateHit(hitInfo);

            // DoT hits carry a null skill and bBuffHit true; this guard keeps them away from
            // OnBuff, which reads hitInfo.skill.
            if (hitInfo.bBuffHit == false)
            {
                m_BuffManager.OnHit();
                OnBuff(hitInfo);
            }
        }

        // Runs after either branch, so the attacker's buffs hear of the damage even when the hit
        // was fatal.
        if (hitInfo.bBuffHit == false)
        {
            hitInfo.unitAttacker.GetBuffManager().OnEnemyHit(hitInfo.dFinalDamageValue);
        }
    }

    public override void OnHit(HitInfo hitInfo)
    {
        if (IsDead() == true)
        {
            return;
        }

        // A hit with a positive delay goes to HitDelayManager instead of taking effect now.
        if (hitInfo.fDelayTime > 0.0f)
        {
            m_HitDelayManager.AddHit(hitInfo);
            return;
        }

        // Passive skills and skills with no damage type apply only their buffs and change no HP.
        if ((hitInfo.skill.GetSkillType() == SKILL_TYPE.ST_PASSIVE)
            || (hitInfo.skill.GetSkillDamageType() == SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE))
        {
            OnBuff(hitInfo);
            return;
        }
        
        double dDamage = CalHitDamage(hitInfo);
        Damage(hitInfo, dDamage);
    }

    /// <summary>
    /// Hook for subclasses; by default the amount comes from HitDamage.CalHitDamage with this actor
    /// as the target.
    /// </summary>
    protected virtual double CalHitDamage(HitInfo hitInfo)
    {
        return HitDamage.CalHitDamage(hitInfo, this);
    }

    /// <summary>
    /// Builds a synthetic hit for damage over time: no skill, zero hit count and no critical.
    /// dDamageRate holds the amount, and bBuffHit marks it as a buff hit.
    /// </summary>
    public override void OnDotHit(Unit unitAttacker, double dDamage)
    {
        if (IsDead() == true)
        {
            return;
        }

        // Subclasses may replace the amount here; Monster does for one monster type.
        dDamage = CalDotHitDamage(dDamage);

        HitInfo hitInfo;
        hitInfo.unitAttacker = unitAttacker;
        hitInfo.nHitCount = 0;
        hitInfo.skill = null;
        hitInfo.dDamageRate = dDamage;
        hitInfo.bCritical = false;
        hitInfo.dFinalDamageValue = 0.0f;
        hitInfo.bUseHolyBullet = false;
        hitInfo.bBuffHit = true;
        hitInfo.fDelayTime = 0.0f;

        Damage(hitInfo, dDamage);
    }

    protected virtual double CalDotHitDamage(double dDamage)
    {
        return dDamage;
    }

    public override void OnHeal(double dHeal, string strEffectName = "FX_Heal")
    {
        // The amount reported from here on is AddHp's return value, not the requested heal; the
        // listener receives it truncated to int (12.7 becomes 12).
        dHeal = m_UnitInfo.AddHp(dHeal);

        if (OnHealEvent != null)
        {
            OnHealEvent(this, (int)dHeal);
        }

        // The effect and the sound play on every heal, whatever the healed amount.
        m_EffectManager.CreateEffect(strEffectName);
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_skill_heal", false, false , false);
    }

    /// <summary>
    /// Only the first buff entry's target type is checked. BTT_ENEMY puts the buff on this actor
    /// (the one hit); any other target type puts it on the attacker. In both cases the whole
    /// hitInfo is passed on.
    /// </summary>
    public override void OnBuff(HitInfo hitInfo)
    {
        List<rtData> listBuffInfo = hitInfo.skill.GetBuffInfo();
        if ((listBuffInfo != null)
            && (listBuffInfo.Count > 0))
        {
            rtDataBuff buffInfo = (rtDataBuff)listBuffInfo[0];
            if (buffInfo.m_buffTargetType == BUFF_TARGET_TYPE.BTT_ENEMY)
            {
                m_BuffManager.AddBuff(hitInfo);
            }
            else
            {
                hitInfo.unitAttacker.GetBuffManager().AddBuff(hitInfo);
            }
        }
    }

    public override void OnLevelUp(int nNextLevel)
    {
        base.OnLevelUp(nNextLevel);
        m_EffectManager.CreateEffect("hero_levelup");
    }

    public override BuffManager GetBuffManager()
    {
        return m_BuffManager;
    }

    public override StateManager GetStateManager()
    {
        return m_StateManager;
    }

    public override SkillManager GetSkillManager()
    {
        return m_SkillManager;
    }

    public override AI GetAI()
    {
        return m_AI;
    }

    public override Unit GetMasterUnit()
    {
        return m_masterUnit;
    }

    public override bool CheckEnemyUnit(Unit unit)
    {
        if (m_AI != null)
        {
            return m_AI.CheckEnemyUnit(unit);
        }

        return false;
    }

    public override bool CheckAllyUnit(Unit unit)
    {
        if (m_AI != null)
        {
            return m_AI.CheckAllyUnit(unit);
        }

        return false;
    }

    /// <summary>
    /// Re-derives the passive buffs from the new info, so m_BuffManager must already exist when
    /// this is called.
    /// </summary>
    public override void SetUnitInfo(UnitInfo info)
    {
        base.SetUnitInfo(info);
        SetEquipPassiveBuff();
    }

    /// <summary>
    /// A null master still goes to the AI but leaves the previously copied detail type unchanged.
    /// </summary>
    public override void SetMasterUnit(Unit masterUnit)
    {
        m_masterUnit = masterUnit;
        
        if(m_AI != null)
        {
            m_AI.SetMasterUnit(m_masterUnit);
        }

        if (m_masterUnit != null)
        {
            m_eUnitDetailType = m_masterUnit.GetUnitDetailType();
        }
    }

    public virtual void SetEquipItem(Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> dicEquiped)
    {
        SetEquipPassiveBuff();
    }

    /// <summary>
    /// Each check adds or removes its passive buff depending on whether the ability value is
    /// positive. Calling this again after the info or equipment changes therefore keeps the buff
    /// set in sync.
    /// </summary>
    protected virtual void SetEquipPassiveBuff()
    {
        //피격시 회복
        if (m_UnitInfo.GetAbilityHitGetHpValue() > 0)
        {
            m_BuffManager.AddPassiveBuff(BUFF_TYPE.BT_HIT_GET_HP);
        }
        else
        {
            m_BuffManager.DelPassiveBuff(BUFF_TYPE.BT_HIT_GET_HP);
        }

        //사망시 회복
        if (m_UnitInfo.GetAbilityDeadGetHpValue() > 0)
        {
            m_BuffManager.AddPassiveBuff(BUFF_TYPE.BT_DEAD_GET_HP);
        }
        else
        {
            m_BuffManager.DelPassiveBuff(BUFF_TYPE.BT_DEAD_GET_HP);
        }

        //주기적인 회복
        if (m_UnitInfo.GetAbilityRecoveryPerSecondValue() > 0)
        {
            m_BuffManager.AddPassiveBuff(BUFF_TYPE.BT_RECOVERY_PER_SECOND);
        }
        else
        {
            m_BuffManager.DelPassiveBuff(BUFF_TYPE.BT_RECOVERY_PER_SECOND);
        }
    }

    /// <summary>
    /// Per actor type: a player makes monsters and bosses enemies and other players allies, and
    /// ignores any other unit. A PK actor makes every other unit an enemy. A monster makes other
    /// monsters allies and everything else an enemy.
    /// </summary>
    public override void AddTargetUnit(Unit unitTarget)
    {
        // An actor never lists itself.
        if (unitTarget == this)
        {
            return;
        }

        // Your own guardian or clone is always an ally, whatever your actor type.
        if ((unitTarget.GetUnitType() == UNIT_TYPE.UT_GUARDIAN)
            || (unitTarget.GetUnitType() == UNIT_TYPE.UT_CLONEONESELF))
        {
            if (unitTarget.GetMasterUnit() == this)
            {
                AddAllyUnit(unitTarget);
                return;
            }
        }

        if (GetUnitType() == UNIT_TYPE.UT_PLAYER)
        {
            if ((unitTarget.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_MONSTER)
                || (unitTarget.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_BOSS))
            {
                AddEnemyUnit(unitTarget);
            }
            else if (unitTarget.GetUnitType() == UNIT_TYPE.UT_PLAYER)
            {
                AddAllyUnit(unitTarget);
            }
        }
        else if (GetUnitType() == UNIT_TYPE.UT_PK)
        {
            AddEnemyUnit(unitTarget);
        }
        else if (GetUnitType() == UNIT_TYPE.UT_MONSTER)
        {
            if (unitTarget.GetUnitType() == UNIT_TYPE.UT_MONSTER)
            {
                AddAllyUnit(unitTarget);
            }
            else
            {
                AddEnemyUnit(unitTarget);
            }
        }
    }

    public override void DelTargetUnit(Unit unitTarget)
    {
        if (m_AI != null)
        {
            m_AI.DelUnit(unitTarget);
        }
    }

    protected void AddEnemyUnit(Unit unitTarget)
    {
        if (m_AI != null)
        {
            m_AI.AddEnemyUnit(unitTarget);
        }
    }

    protected void AddAllyUnit(Unit unitTarget)
    {
        if (m_AI != null)
        {
            m_AI.AddAllyUnit(unitTarget);
        }
    }

    public override void SetSpeed(float fSpeed)
    {
        // While a hold-condition buff is active, speed changes are ignored. If no buff manager
        // exists yet, the speed applies normally.
        if(m_BuffManager != null && m_BuffManager.IsUseHoldConditionBuff())
        {
            return;
        }

        base.SetSpeed(fSpeed);
    }

    public void AddBuffItem(rtDataBuffItem buffItem, float fRemainTime = 0.0f)
    {
        m_BuffManager.AddBuff(buffItem, fRemainTime);
    }
}
