/*
 * Player AI that drives attacks automatically in wait and move states. When auto use is on, it
 * picks a random auto-usable active skill. It relays rejection messages from manual skill casts to
 * the listener set by SetEvent.
 */
using System.Collections.Generic;

using UnityEngine;

public class AIPlayer : AI
{
    private bool m_bPKOnOff;

    /// <summary>
    /// Scratch list rebuilt on each GetUseActiveSkillInfo call.
    /// </summary>
    List<SkillInfo> m_listAutoActiveSkill = new List<SkillInfo>();

    public AIPlayer(Unit ownerUnit) : base(ownerUnit)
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
    /// Returns null when auto use is off or no active skill is auto-usable; otherwise returns one
    /// of the candidates at random.
    /// </summary>
    protected override SkillInfo GetUseActiveSkillInfo()
    {
        m_listAutoActiveSkill.Clear();
        if (!m_bUseAutoActiveSkill)
            return null;

        List<SkillInfo> activeSkilllList = m_getOwnerUnitInfo.GetActiveSkills();
        for (int i = 0, iCount = activeSkilllList.Count; i < iCount; ++i)
        {
            if (activeSkilllList[i].IsAutoUsable())
            {
                m_listAutoActiveSkill.Add(activeSkilllList[i]);
            }
        }

        if(m_listAutoActiveSkill.Count > 0)
        {
            return TelrariaFuntion.Random(m_listAutoActiveSkill.ToArray());
        }

        return null;
    }

    public void SetPKOnOff(bool bOnOff)
    {
        m_bPKOnOff = bOnOff;
    }

    /// <summary>
    /// Does nothing when no listener was set.
    /// </summary>
    protected override void SendAlramLineMessageEvent(string strMessage)
    {
        if (OnAlramLineMessageEvent != null)
        {
            OnAlramLineMessageEvent(strMessage);
        }
    }
}
