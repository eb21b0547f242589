/*
 * Guardian is an Actor tied to a master unit. It reports the master's detail type and copies the
 * master's ability info into its own GuardianUnitInfo each frame. It sorts targets by the master's
 * unit type rather than its own. SetMasterUnit must run before detail-type queries, updates or
 * target sorting rely on the master.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data.Engine;


public class Guardian : Actor
{
    public Guardian()
    {

    }

    public override UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_GUARDIAN;
    }

    public override UNIT_DETAIL_TYPE GetUnitDetailType()
    {
        // Reads the master on every call, so players treat a guardian with a monster master as a
        // monster.
        return m_masterUnit.GetUnitDetailType();
    }

    protected override void CreateManager()
    {
        base.CreateManager();
        m_AI = new AIGuardian(this);
    }

    public override void OnUpdate(GameModePhase modePhase)
    {
        base.OnUpdate(modePhase);

        if (m_masterUnit != null)
        {
            // Requires m_UnitInfo to be a GuardianUnitInfo; the refresh repeats every frame so the
            // guardian's stats follow the master's.
            GuardianUnitInfo guardianUnitInfo = (GuardianUnitInfo)m_UnitInfo;
            guardianUnitInfo.SetAbilityInfo(m_masterUnit.GetUnitInfo());
        }
        
    }

    public override void OnPostUpdate()
    {
        base.OnPostUpdate();
    }

    public override void OnSpawn()
    {
        base.OnSpawn();
        m_EffectManager.CreateEffect("hero_revival");
    }

    public override void OnDead(HitInfo hitInfo)
    {
        base.OnDead(hitInfo);
        m_StateManager.StateDead(hitInfo, false);
    }

    public override void AddTargetUnit(Unit unitTarget)
    {
        // The master must be set; a master of any other unit type adds nothing.
        if (m_masterUnit.GetUnitType() == UNIT_TYPE.UT_PLAYER)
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
        else if (m_masterUnit.GetUnitType() == UNIT_TYPE.UT_PK)
        {
            // With a PK master, only the master itself is an ally and every other unit is an
            // enemy.
            if (unitTarget == m_masterUnit)
            {
                AddAllyUnit(unitTarget);
            }
            else
            {
                AddEnemyUnit(unitTarget);
            }
        }
        else if (m_masterUnit.GetUnitType() == UNIT_TYPE.UT_MONSTER)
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

    public void UseActiveSkill()
    {
        m_AI.UseActiveSkill();
    }
}
