/*
 * A guardian variant with its own AI that flags itself hidden once its despawn state finishes.
 * Heals aimed at it go to its master instead.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;



public class CloneOneSelf : Guardian
{
    public override UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_CLONEONESELF;
    }

    protected override void CreateManager()
    {
        base.CreateManager();
        m_AI = new AICloneOneSelf(this);
    }

    public override void OnUpdate(GameModePhase modePhase)
    {
        base.OnUpdate(modePhase);

        CheckDespawnDone();
    }

    /// <summary>
    /// Polled every frame; it acts only while the current state is despawn.
    /// </summary>
    private void CheckDespawnDone()
    {
        if(m_StateManager.GetCurStateType() != STATES_TYPE.UST_DESPAWN)
        {
            return;
        }

        StateDespawn stateDespawn = (StateDespawn)m_StateManager.GetState(STATES_TYPE.UST_DESPAWN);
        if(stateDespawn.IsDespawnDone())
        {
            m_bDeadHide = true;
        }
    }

    public override void OnHeal(double dHeal, string strEffectName = "FX_Heal")
    {
        // The clone's own HP is untouched and the heal uses a different effect name; this requires
        // a non-null master.
        m_masterUnit.OnHeal(dHeal, "hero_skill_shadowrecovery");
    }
}
