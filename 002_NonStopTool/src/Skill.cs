/*
 * Abstract base for a unit's skills. The constructor caches the owner's skill manager, animation
 * manager, effect manager and Hit. Start records the target, skill info and starting position for
 * one use. The animation-event handlers and OnUpdate are empty or neutral here and are overridden
 * by the subclasses, whose Hit objects read the target, skill info, game item and damage rate back
 * through the getters.
 */
using UnityEngine;
using nonstopCommon;

public abstract class Skill
{
    protected SkillManager  m_Owner;

    protected Unit          m_OwnerUnit;
    protected AnimationManager m_getAnimationManager;
    protected EffectManager m_getEffectManager;
    protected Hit           m_Hit;

    protected SkillInfo     m_SkillInfo;
    protected Unit          m_UnitTarget;
    protected GameItemInfo  m_UseGameItem;
    protected Vector3       m_vUseSkillPosition;
    protected int           m_nCheckAniState;
    protected int           m_nSkillTimeScaleID = 0;

    protected bool          m_bAniStart;
    protected bool          m_bActive;

    public abstract CommDefine.SKILL_DETAIL_TYPE GetSkillType();

    public Skill( SkillManager owner, Hit hit )
    {
        // The owner unit comes from the SkillManager, so it must already be set when the skill is
        // constructed.
        m_OwnerUnit = owner.m_OwnerUnit;
        m_Owner = owner;
        m_Hit = hit;
        m_getAnimationManager = m_OwnerUnit.GetAnimationManager();
        m_getEffectManager = m_OwnerUnit.GetEffectManager();
		m_nSkillTimeScaleID = 0;
    }

    /// <summary>
    /// GetDamageRate depends on m_SkillInfo, which is first set here.
    /// </summary>
    public virtual void Start( Unit unitTarget, SkillInfo skillInfo )
    {
        m_SkillInfo = skillInfo;
        m_vUseSkillPosition = m_OwnerUnit.GetPosition();
        m_nCheckAniState = 0;
        m_UnitTarget = unitTarget;
    }

    public virtual void StartTouchAttack( Unit unitTarget, SkillInfo skillInfo )
    { 
    }

    public virtual bool OnUpdate()
    {
        return true;
    }

    /// <summary>
    /// Only the game item is cleared; the target and skill info stay until the next Start.
    /// </summary>
    public virtual void End()
    {
        m_UseGameItem = null;
    }

    public virtual void OnAttack_Hit( AniEvent_AttackHit eventInfo )
    {
    }

    public virtual void OnAttack_RuneEffect( AniEvent_Effect eventInfo )
    {
    }

    public virtual void OnAttack_MoveStart()
    {

    }

    public virtual void OnAttack_MoveStop()
    {

    }

    public virtual void OnAttack_Hit_Start()
    {

    }

    public virtual void OnAttack_Hit_End()
    {

    }

    public virtual void OnAttack_AttackTrail( AniEvent_PosDir eventInfo ) 
    {
    }

    /// <summary>
    /// The default is one hit per use; SkillAttack overrides it with the animation's hit count.
    /// </summary>
    public virtual int GetHitCount()
    {
        return 1;
    }

    public virtual float GetDamageRate( int nIndex = 0 )
    {
        return m_SkillInfo.GetSkillDamageRate( nIndex );
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    public bool IsAniStart()
    {
        return m_bAniStart;
    }

    public SkillInfo GetSkillInfo()
    {
        return m_SkillInfo;
    }

    public int GetAniState()
    {
        return m_nCheckAniState;
    }

    public Unit GetUnitTarget()
    {
        return m_UnitTarget;
    }

    public GameItemInfo GetGameItem()
    {
        return m_UseGameItem;
    }

    public BuffHollyBullet GetHollyBulletBuff()
    {
        // A unit without a buff manager reports no buff. Otherwise the BT_HOLLYBULLET lookup is
        // cast explicitly, so a null lookup stays null.
        if ( m_OwnerUnit.GetBuffManager() == null )
        {
            return null;
        }

        return ( BuffHollyBullet )m_OwnerUnit.GetBuffManager().GetUseBuff( CommDefine.BUFF_TYPE.BT_HOLLYBULLET );
    }

}
