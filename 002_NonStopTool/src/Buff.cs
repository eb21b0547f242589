/*
 * Base for timed effects attached to a unit. Init stores the table row, skill and attacker and
 * resets the remaining time to the row's duration. On a buff's first activation Init also runs
 * Start, which creates its effect, plays its animation and marks it active, while re-Init of an
 * active buff only refreshes the timer. OnUpdate counts the timer down and clears the active flag
 * at zero, and OnEnd is a separate call that removes the effect and animation. The remaining
 * virtual methods are hooks that subclasses override for hits, kills, stat aggregation, catch
 * chance and control limits.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class Buff
{
    protected Unit              m_OwnerUnit;
    protected AnimationManager  m_getAnimationManager;
    protected EffectManager     m_getEffectManager;                //이펙트매니저
    protected SkillInfo         m_SkillInfo;

    protected rtDataBuff        m_BuffData;

    protected Unit              m_UnitAttacker;
    /// <summary>
    /// Seconds left, counted down by OnUpdate.
    /// </summary>
    protected float             m_fBuffRemainTime = 0.0f;
    /// <summary>
    /// Stops CreateBuffEffect from spawning the effect twice; cleared by DeleteBuffEffect.
    /// </summary>
    protected bool              m_bCreatedEffect;

    /// <summary>
    /// Set by Start and cleared on expiry, by OnEnd and by subclasses such as BuffStun.
    /// </summary>
    protected bool              m_bActive;

    /// <summary>
    /// Managers are fetched once from the owner here and reused for the buff's lifetime.
    /// </summary>
    public Buff(Unit ownerUnit)
    {
        m_OwnerUnit =       ownerUnit;
        m_getAnimationManager = m_OwnerUnit.GetAnimationManager();
        m_getEffectManager  = m_OwnerUnit.GetEffectManager();
    }

    public virtual BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_NONE;
    }

    public virtual void Init( rtDataBuff buffData, SkillInfo skillInfo, Unit unitAttacker )
    {
        m_BuffData =        buffData;
        m_SkillInfo =       skillInfo;
        m_UnitAttacker =    unitAttacker;

        // Refreshes the duration on every Init: with m_buffTime 5 and 2 seconds left, the timer
        // goes back to 5.
        m_fBuffRemainTime = m_BuffData.m_buffTime;

        // 이미 버프 진행중이라면 다시 Start 함수를 실행하지 않고 묻어가도록 처리 함
        if ( m_bActive )
            return;

        // Runs only on first activation or after the buff has gone inactive.
        Start();
    }

    protected virtual void Start()
    {
        CreateBuffEffect();
        PlayBuffAnimation();
        // The flag is set only after the effect and animation have started.
        m_bActive = true;
    }

    public virtual void OnUpdate()
    {
        // A single frame's deltaTime is subtracted, so the timer can go below zero.
        m_fBuffRemainTime -= Time.deltaTime;

        if ( m_fBuffRemainTime <= 0.0f )
            m_bActive = false;
    }

    /// <summary>
    /// The base buff adds no stats; ability buffs override this.
    /// </summary>
    public virtual void UpdateBuffAbilityInfo( ref AbilityInfo info )
    {
        
    }

    /// <summary>
    /// m_BuffData is kept, so the name, index and time getters still work after the buff ends.
    /// </summary>
    public virtual void OnEnd()
    {
        m_bActive =             false;

        DeleteBuffEffect();
        StopBuffAnimation();

        m_SkillInfo       =     null;
        m_UnitAttacker    =     null;
    }

    //내가 공격했을때 호출
    public virtual void OnHit()
    {
        
    }

    // 피격자가
    /* dDamage 는 피격자가 준 데미지 방어력 다 계산되서 실제 준 데미지*/
    public virtual void OnEnemyHit( double dDamage )
    {

    }

    public virtual void OnEnemyDead( double dDamage )
    {
        
    }

    void PlayBuffAnimation()
    {
        // An empty animation name means the buff plays no animation.
        if ( m_BuffData.m_strAnimationName != string.Empty )
        {
            m_getAnimationManager.Play(m_BuffData.m_strAnimationName, false, true);
        }
    }

    void StopBuffAnimation()
    {
        // Guards against OnEnd on a buff that was never initialised.
        if ( m_BuffData == null )
            return;
            
        if ( m_BuffData.m_strAnimationName != string.Empty )
        {
            // Returns the unit to idle instead of stopping the buff animation itself.
            m_getAnimationManager.PlayIdle();
        }
    }


    protected virtual void CreateBuffEffect()
    {
        if (m_bCreatedEffect)
            return;
#region synceffect works...
        // Three placements: a head effect is placed at the unit's position raised by its collision
        // height; otherwise, with a bone name, the effect uses that bone; otherwise only the
        // effect name is passed.
        if ( m_BuffData.m_buffHeadEffect )
        {
            Vector3 vPos = m_OwnerUnit.GetPosition();
            vPos.y += m_OwnerUnit.GetColHeight();
            
            m_getEffectManager.CreateEffect(m_BuffData.m_strEffectName, vPos, m_OwnerUnit.GetDirection(), true, false);
        }
        else if ( m_BuffData.m_strEffectBoneName != string.Empty )
        {
            m_getEffectManager.CreateEffect(m_BuffData.m_strEffectName, m_BuffData.m_strEffectBoneName, m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection(), true, false);
        }
        else
        {
            m_getEffectManager.CreateEffect(m_BuffData.m_strEffectName);
        }
#endregion synceffect works
        m_bCreatedEffect =  true;
    }

    protected virtual void DeleteBuffEffect()
    {
        // The effect is stopped by name; the flag below is cleared even when there is no data.
        if ( m_BuffData != null )
            m_getEffectManager.StopEffect(m_BuffData.m_strEffectName);
#region synceffect works...
        m_bCreatedEffect =  false;
#endregion...
    }

    public string GetBuffName()
    {
        return m_BuffData.m_strName;
    }

    public string GetBuffIconName()
    {
        return m_BuffData.m_strIconName;
    }

    public int GetBuffIndex()
    {
        // Zero is returned when no data has been set.
        if ( m_BuffData != null )
            return m_BuffData.Index;

        return 0;
    }

    public int GetBuffGrade()
    {
        if ( m_BuffData != null )
        {
            // Zero is returned when no data has been set.
            return m_BuffData.m_nBuffGrade;
        }
        return 0;
    }

    // 버프 지속 시간
    public float GetBuffTime()
    {
        return m_BuffData.m_buffTime;
    }

    // 남은 버프 시간
    public float GetRemainTime()
    {
        return m_fBuffRemainTime;
    }

    public string GetBuffLineName()
    {
        return UIFuntion.GetBuffLine(m_BuffData);
    }

    public int GetBuffDeBuff()
    {
        return UIFuntion.GetBuffDeBuff(m_BuffData);
    }

    public BUFF_KIND GetBuffKind()
    {
        return m_BuffData.m_buffKind;
    }

    public void SetBuffRemainTime( float fRemainTime )
    {
        m_fBuffRemainTime = fRemainTime;
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    // 버프 발동의 경우
    public virtual bool CheckCatchBuff( UnitInfo attackerUnitInfo, SkillInfo skillInfo )
    {
        // By default a buff always lands; resistible buffs override this with a chance roll.
        return true;
    }

    // 버프가 유지가 불가능 한 상황이 되면 true
    public virtual bool IsHoldCondition()
    {
        // By default the buff places no hold on the unit.
        return false; //Default
    }
    // 버프가 유지가 불가능 한 상황이 되면 true
    public virtual bool IsUsableHitMotion()
    {
        // By default the unit may still play its hit motion.
        return true;
    }
}
