/*
 * Runs the skills of one unit. Init builds one skill object of each kind, each with its own hit
 * handler bound to the owner, plus a projectile manager that is shared with the projectile skill.
 * UseAttack ends whatever skill is running, finds the skill whose type matches the skill info's
 * detail type, and starts it as the current skill. OnUpdate ticks the current skill, drops it once
 * it reports inactive, and then ticks the projectiles. The animation-event handlers forward to the
 * current skill and return false when none is set.
 */
using nonstopCommon;
using System.Collections.Generic;
using UnityEngine;

public class SkillManager
{
    public Unit m_OwnerUnit;

    /// <summary>
    /// Created in Init and handed to SkillProjectil. This class ticks, pauses and destroys it.
    /// </summary>
    protected ProjectilManager m_ProjectileManager;

    /// <summary>
    /// Null while no skill is running. UseAttack sets it and OnUpdate clears it.
    /// </summary>
    protected Skill m_CurSkill;

    protected List<Skill> m_listSkill = new List<Skill>();

    public SkillManager()
    {
    }

    public void Init(Unit owner)
    {
        m_OwnerUnit = owner;
        // Built before the skill list because SkillProjectil receives it.
        m_ProjectileManager = new ProjectilManager(owner, new HitNormal(m_OwnerUnit));
        // GetSkill scans this list in order and returns the first match, so list order decides
        // which entry wins if two share a type.
        m_listSkill.Add(new SkillPassive(this, new HitPassive(m_OwnerUnit)));
        m_listSkill.Add(new SkillAttack(this, new HitNormal(m_OwnerUnit)));
        m_listSkill.Add(new SkillProjectil(this, m_ProjectileManager, new HitNormal(m_OwnerUnit)));
        m_listSkill.Add(new SkillCleave(this, new HitNormal(m_OwnerUnit)));
        m_listSkill.Add(new SkillDash(this, new HitDash(m_OwnerUnit)));
        m_listSkill.Add(new SkillSlash(this, new HitSlash(m_OwnerUnit)));
        m_listSkill.Add(new SkillJumpAttack(this, new HitJumpAttack(m_OwnerUnit)));
        m_listSkill.Add(new SkillOneSelf(this, new HitNormal(m_OwnerUnit)));
        m_listSkill.Add(new SkillBlow(this, new HitBlow(m_OwnerUnit)));
        m_listSkill.Add(new SkillAuthority(this, new HitNormal(m_OwnerUnit)));
        m_listSkill.Add(new SkillWideAttack(this, new HitWideAttack(m_OwnerUnit)));
    }

    public void OnUpdate()
    {
        if (m_CurSkill != null)
        {
            m_CurSkill.OnUpdate();
            // Checked after the tick, so a skill that finishes during this update is dropped in
            // the same frame.
            if (!m_CurSkill.IsActive())
            {
                m_CurSkill = null;
            }
        }
        // Projectiles update even when no skill is current, so shots already fired keep moving
        // after their skill ends.
        m_ProjectileManager.OnUpdate();
    }

    public void OnDestroy()
    {
        if (m_ProjectileManager != null)
        {
            m_ProjectileManager.OnDestroy();
        }
    }

    public void OnDead()
    {
        if (m_CurSkill != null)
        {
            // The skill is ended but m_CurSkill stays set. OnDestroy then tears down the
            // projectiles.
            m_CurSkill.End();
        }
        OnDestroy();
    }

    public void UseAttack(Unit unitTarget, SkillInfo skillInfo)
    {
        if (m_CurSkill != null)
        {
            // Only one skill runs at a time, because the previous one is ended before the new one
            // starts.
            m_CurSkill.End();
        }
        Skill skill = GetSkill(skillInfo.GetSkillDetailType());
        skill.Start(unitTarget, skillInfo);
        m_CurSkill = skill;
    }

    public void StopSkill()
    {
        if (m_CurSkill != null)
        {
            // Ends the skill but leaves the reference for OnUpdate to clear once the skill reports
            // inactive.
            m_CurSkill.End();
        }
    }

    private Skill GetSkill(CommDefine.SKILL_DETAIL_TYPE eType)
    {
        // Linear scan that returns null when no skill has the requested type.
        for (int i = m_listSkill.Count, num = 0; num < i; num++)
        {
            Skill skill = m_listSkill[num];
            if (skill.GetSkillType() == eType)
            {
                return skill;
            }
        }
        return null;
    }

    public bool IsSkillActive()
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        return m_CurSkill.IsActive();
    }

    public SkillInfo GetCurSkillInfo()
    {
        if (m_CurSkill == null)
        {
            return null;
        }
        return m_CurSkill.GetSkillInfo();
    }

    public GameItemInfo GetCurUseGameItem()
    {
        if (m_CurSkill == null)
        {
            return null;
        }
        return m_CurSkill.GetGameItem();
    }

    public void SetPause(bool bPause)
    {
        if (m_ProjectileManager != null)
        {
            m_ProjectileManager.SetPause(bPause);
        }
    }

    public bool OnAttack_Hit(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        // Each handler casts the generic event to the subtype its skill call takes. Passing
        // another subtype throws InvalidCastException.
        m_CurSkill.OnAttack_Hit((AniEvent_AttackHit)eventInfo);
        return true;
    }

    public bool OnAttack_RuneEffect(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        m_CurSkill.OnAttack_RuneEffect((AniEvent_Effect)eventInfo);
        return true;
    }

    public bool OnAttack_MoveStart(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        // Move and hit start/end events pass no data to the skill, and eventInfo is not read.
        m_CurSkill.OnAttack_MoveStart();
        return true;
    }

    public bool OnAttack_MoveStop(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        m_CurSkill.OnAttack_MoveStop();
        return true;
    }

    public bool OnAttack_Hit_Start(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        m_CurSkill.OnAttack_Hit_Start();
        return true;
    }

    public bool OnAttack_Hit_End(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        m_CurSkill.OnAttack_Hit_End();
        return true;
    }

    public bool OnAttack_AttackTrail(AniEventInfo eventInfo)
    {
        if (m_CurSkill == null)
        {
            return false;
        }
        m_CurSkill.OnAttack_AttackTrail((AniEvent_PosDir)eventInfo);
        return true;
    }
}
