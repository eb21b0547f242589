/*
 * Runs an animated attack skill and its combo chain. Start plays the skill's attack animation, or
 * hits at once when there is none. OnUpdate waits until that animation is actually playing and
 * ends the skill when idle returns. Each attack-hit event applies the Hit and counts it; once the
 * animation's hit count is reached, the skill moves to the next combo skill info or ends. Holy
 * bullet item use is re-checked at every start and combo step.
 */
using UnityEngine;
using nonstopCommon;
using UnityEngine.AI;

public class SkillAttack : Skill
{
    protected bool          m_bComboStart;
    protected bool          m_bSkillEnd;
    protected int           m_nComboCount;
    /// <summary>
    /// m_nHitCount holds the hits the current animation should deliver, as read from the animation
    /// manager; m_nCurHitCount counts the hit events received so far.
    /// </summary>
    protected int			m_nHitCount;
    protected int			m_nCurHitCount;
    private float           m_fExceptionTime;

    public SkillAttack( SkillManager owner, Hit hit ) : base( owner, hit )
    {
    }

    public override CommDefine.SKILL_DETAIL_TYPE GetSkillType() 
    {
        return CommDefine.SKILL_DETAIL_TYPE.SDT_ATTACK;
    }

    public override void Start( Unit unitTarget, SkillInfo skillInfo )
    {
        base.Start( unitTarget, skillInfo );

        m_nComboCount = 0;
        m_nCurHitCount = 0;
        m_nHitCount = 0;
        m_bActive = true;
        m_fExceptionTime = 0.0f;

        // Without an animation name there are no animation events, so the hit is applied here and
        // the animation is treated as already started.
        if ( skillInfo.GetSkillAniName().Length > 0 )
        {
            bool bLoop = true;

            // This explicit cast requires the owner's unit info to be an ActorUnitInfo. The attack
            // animation loops unless the skill is one of the actor's active skills.
            ActorUnitInfo actorUnitInfo = ( ActorUnitInfo )m_OwnerUnit.GetUnitInfo();

            if (actorUnitInfo.GetActiveSkill(skillInfo.GetSkillIndex()) != null)
            {
                bLoop = false;
            }

            m_nCheckAniState = m_getAnimationManager.PlayAttack( skillInfo.GetSkillAniName(), bLoop );
            // Cleared so that OnUpdate waits until CheckAniStart sees the new state playing.
            m_bAniStart = false;

            InitCombo();

            m_bSkillEnd = false;
            m_getAnimationManager.SetSkillEnd( m_bSkillEnd );
			m_nHitCount = m_getAnimationManager.GetAnimationHitCount( skillInfo.GetSkillAniName() );

            SetUseHolyBulletGameItem();
        }
        else
        {
            m_Hit.StartHit(this);
            m_bAniStart = true;
        }

        // ST_ACTIVE use by a player starts kill counting, which is settled in End.
        if ( skillInfo.GetSkillType() == CommDefine.SKILL_TYPE.ST_ACTIVE )
        {
            if ( m_OwnerUnit.GetUnitType() == UNIT_TYPE.UT_PLAYER )
            {
                m_OwnerUnit.GetAdventureMode().StartKillCount( skillInfo.GetSkillIndex() );
            }
        }
    }

    public void StartCombo( SkillInfo skillInfo )
    {
        // The range used is from the skill info that just finished, before it is replaced. With
        // range 2, a target more than 3 away ends the chain.
        float fDistance = FindUnitFuntion.GetDistanceUnit( m_OwnerUnit, m_UnitTarget );

        if ( fDistance > ( m_SkillInfo.GetAttackRange() * 1.5f ) )
        {
            InitCombo();
            EndSkill();

            return;
        }

        m_nCurHitCount = 0;
        m_SkillInfo = skillInfo;
        // The next animation's hash is stored so that CheckAniStart waits for that state to play.
        m_nCheckAniState = m_getAnimationManager.GetAniNameHash( skillInfo.GetSkillAniName() );
        m_bAniStart = false;
        m_fExceptionTime = 0.0f;

        m_bComboStart = true;
        m_getAnimationManager.SetCombo( m_bComboStart );

        SetUseHolyBulletGameItem();
    }

    protected void InitCombo()
    {
        m_bComboStart = false;
        m_getAnimationManager.SetCombo( m_bComboStart );
    }

    public override bool OnUpdate()
    {
        if ( m_bActive == false )
        {
            return false;
        }

        base.OnUpdate();

        if ( CheckAniStart() == false )
        {
            return false;
        }

         // Returning to idle is what ends an animated attack.
         if ( m_getAnimationManager.IsIdlePlaying() == true )
         {
             End();
         }

        return true;
    }

    // 뒤에 검기 사용 조건을 체크.
    private void SetUseHolyBulletGameItem()
    {
        // Only ST_NORMAL can use the holy bullet item. An item with no charges left is dropped and
        // its effect stopped.
        if ( m_SkillInfo.GetSkillType() == CommDefine.SKILL_TYPE.ST_NORMAL )
        {
            m_UseGameItem = m_OwnerUnit.GetGameItem( CommDefine.GAMEITEM_TYPE.GAT_HOLYBULLET );

            if ( m_UseGameItem != null )
            {
                if ( m_UseGameItem.GetItemCount() <= 0 )
                {
                    m_UseGameItem = null;

                    m_OwnerUnit.GetEffectManager().StopEffect( "FX_holybullet" );
                }
            }
        }
    }

    /// <summary>
    /// Grants gold when the skill has a positive gold-gain ability value; it is called on every
    /// attack-hit event.
    /// </summary>
    protected void StartSkillAbility()
    {
        float fAbilityValue = m_SkillInfo.GetSkillAbilityValue( CommDefine.AbilityType.AT_GOLD_GAIN_UP );
        if ( fAbilityValue > 0.0f )
        {
            m_OwnerUnit.GetAdventureMode().GoldReward( m_OwnerUnit, fAbilityValue );
        }
    }

    public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
    {
        base.OnAttack_Hit( eventInfo );

        bool bHit = true;

        // A target beyond twice the attack range is not hit; for example, with range 2 a distance
        // of 4.5 means no hit. The effect, hit count and combo steps below still run.
        if ( m_UnitTarget != null )
        {
            float fDistance = FindUnitFuntion.GetDistanceUnit( m_OwnerUnit, m_UnitTarget );

            if ( fDistance > m_SkillInfo.GetAttackRange() * 2.0f )
            {
                bHit = false;
            }
        }
     
        if ( bHit == true )
        {
            m_Hit.StartHit( this );

            if ( m_SkillInfo.GetSkillType() == CommDefine.SKILL_TYPE.ST_NORMAL )
            {
                if ( m_UseGameItem != null || GetHollyBulletBuff() != null )
                {
                    m_OwnerUnit.GetEffectManager().CreateEffect( "hero_sword_backblast_frontWave" );
                }
            }
        }

        if ( eventInfo.m_strEffectName != string.Empty )
        {
            m_getEffectManager.CreateEffect( eventInfo.m_strEffectName, eventInfo.m_strBoneName, m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection() );
        }

        // The counter advances whether or not the hit landed.
        ++m_nCurHitCount;

        // If m_nHitCount is 3, the third event moves on; if it is 0 or less, the first event
        // already does.
        if ( m_nCurHitCount >= m_nHitCount && m_SkillInfo.GetNextComboSkillInfo() != null )
        {
            // 타겟이 없거나 죽었으면 콤보 스킬 사용 안함
            if ( m_UnitTarget == null || ( m_UnitTarget != null && m_UnitTarget.IsDead() == true ) )
            {
                InitCombo();
                EndSkill();
            }
            else
            {
                ++m_nComboCount;
                StartCombo( m_SkillInfo.GetNextComboSkillInfo() );
            }
        }
        else if ( m_SkillInfo.GetNextComboSkillInfo() == null )
        {
            InitCombo();
        }

        StartSkillAbility();
        m_vUseSkillPosition = m_OwnerUnit.GetPosition();
    }

    public override void OnAttack_AttackTrail( AniEvent_PosDir eventInfo )
    {
        // Sword trails are drawn only for ST_NORMAL. The holy bullet item picks the backblast trail.
        if ( m_SkillInfo.GetSkillType() != CommDefine.SKILL_TYPE.ST_NORMAL )
        {
            return;
        }

        // The offset position is added in world axes, while the offset rotation is applied in the
        // owner's local frame by multiplying after the owner's rotation.
        Vector3 pos = m_OwnerUnit.GetPosition() + new Vector3(eventInfo.m_vOffsetPosX, eventInfo.m_vOffsetPosY, eventInfo.m_vOffsetPosZ); 

        Quaternion rot = m_OwnerUnit.GetRotation();
        Quaternion localRot = Quaternion.Euler(eventInfo.m_vOffsetDirX, eventInfo.m_vOffsetDirY, eventInfo.m_vOffsetDirZ);
        rot = rot * localRot;

        if ( m_UseGameItem != null )
        {
            m_OwnerUnit.GetEffectManager().CreateEffect( "hero_sword_backblast_Trail", pos, rot );
        }
        else
        {
            m_OwnerUnit.GetEffectManager().CreateEffect( "hero_sword_trail", pos, rot );
        }
    }

    public override void OnAttack_RuneEffect( AniEvent_Effect eventInfo )
    {
        // Events that arrive after the skill has ended are ignored.
        if ( m_bActive == false )
        {
            return;
        }

        m_getEffectManager.CreateEffect( m_SkillInfo.GetRuneEffect(), eventInfo.m_strBoneName, m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection(), eventInfo.m_bFollow );
    }

    protected void OnAttack_RuneEffect()
    {
        m_getEffectManager.CreateEffect( m_SkillInfo.GetRuneEffect() );
    }

    /// <summary>
    /// Latches true once the state stored in m_nCheckAniState is playing, and at that moment
    /// reloads the hit count for the now-current animation.
    /// </summary>
    protected bool CheckAniStart()
    {
        if ( m_bAniStart == true )
        {
            return true;
        }

        if ( m_getAnimationManager.IsPlaying( m_nCheckAniState ) == true )
        {
            m_bAniStart = true;
            m_nHitCount = m_getAnimationManager.GetAnimationHitCount( m_SkillInfo.GetSkillAniName() );
        }

        return m_bAniStart;
    }

    protected void UpdateGroundPosDir( Vector3 vPos, Vector3 vDir, bool bForce = false )
    {
        NavMeshHit hit = new NavMeshHit();
        Vector3 forwardPos = m_OwnerUnit.GetPosition() + vDir * m_OwnerUnit.GetColRadius();
        // NavMesh.Raycast returns true when the path from the owner to a point one collision
        // radius ahead along vDir is blocked. The requested position is then replaced by the hit
        // point, pushed one radius out along the hit normal.
        if ( NavMesh.Raycast( m_OwnerUnit.GetPosition(), forwardPos, out hit, NavMesh.AllAreas ))
        {
            vPos = hit.position + hit.normal * m_OwnerUnit.GetColRadius();
        }

        m_OwnerUnit.SetPosition( vPos );
        m_OwnerUnit.SetDirection( vDir );
    }

    public override void End()
    {
        base.End();
        m_bActive = false;

        if ( m_OwnerUnit.GetUnitType() == UNIT_TYPE.UT_PLAYER )
        {
            m_OwnerUnit.GetAdventureMode().CalKillCount();
        }
    }

    /// <summary>
    /// Forces idle before ending; this is used when a combo chain stops early.
    /// </summary>
    private void EndSkill()
    {
        m_getAnimationManager.PlayIdle();
        End();
    }

    /// <summary>
    /// Never reports fewer than one hit; a count of 0 or below becomes 1.
    /// </summary>
    public override int GetHitCount()
    {
        return m_nHitCount <= 0 ? 1 : m_nHitCount;
    }
}
