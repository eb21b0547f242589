/*
 * Tracks one unit's timed and passive buffs and relays game events to them. Timed buffs move
 * between an active list and a pool of finished instances. Creating a buff first reuses a pooled
 * instance of the same type, OnUpdate returns expired ones to the pool, and OnAllBuffClear empties
 * the whole active list into it. Passive buffs live in a separate list with at most one per type;
 * they are ticked and notified but never expire or pool, and leave only through DelPassiveBuff.
 * Init must set the owner before any buff is created, and InitEvent's callbacks report timed buffs
 * turning on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

/// <summary>
/// 버프 매니저.
/// 각 유닛이 버프 매니저를 들고 있으면서 owner에 대한 컨트롤을 한다.
/// </summary>
public class BuffManager
{
    /// <summary>
    /// Passed to each buff constructor and read by CheckCatchBuff for resist values, so it is null
    /// until Init runs.
    /// </summary>
    private Unit m_OwnerUnit;								//owner.

    /// <summary>
    /// A buff is taken out of this pool by GetUnUseBuff and comes back when it expires or is
    /// cleared.
    /// </summary>
    private List<Buff> m_listUnUseBuff = new List<Buff>();	//비활성 리스트
    private List<Buff> m_listUseBuff = new List<Buff>();	//활성 리스트
    /// <summary>
    /// Never pooled; AddPassiveBuff keeps at most one entry per buff type.
    /// </summary>
    private List<Buff> m_listUsePassiveBuff = new List<Buff>();	//패시브 리스트
    /// <summary>
    /// 버프 매니저가 초기화 될 때 owner유닛을 받아와서 설정한다.
    /// </summary>
    /// <param name="ownerUnit"></param>
    public void Init(Unit ownerUnit)
    {
        m_OwnerUnit = ownerUnit;
    }


    /// <summary>
    /// 버프를 생성만을 한다. 리턴되는 버프에 대한 데이터적인 세팅은 하지 않고, 생성만!(데이터적인 세팅은 다른 곳에서)
    /// </summary>
    /// <param name="buffType"></param>
    /// <returns></returns>
    private Buff CreateBuff(CommDefine.BUFF_TYPE buffType)
    {
        Buff buff = GetUnUseBuff(buffType);//비활성 리스트에서 있는지 먼저 확인한다.
        if (buff != null)
        {
            return buff;
        }

        // Reached only when the pool has no buff of this type; a type not listed here yields null,
        // which AddBuff treats as a failed add.
        switch (buffType)
        {
            case CommDefine.BUFF_TYPE.BT_AGGRO:     return new BuffAggro(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_BLEEDING:  return new BuffBleeding(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_CLONE_ONESELF : return new BuffCloneOneSelf(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_DEAD_GET_HP: return new BuffDeadGetHp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_DEFENCE_UP: return new BuffDefenceUp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_FREEZING:  return new BuffFreezing(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_HIT_GET_HP: return new BuffHitGetHp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_MOVE_SPEED: return new BuffMoveSpeed(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_ATTACK_SPEED: return new BuffAttackSpeed(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_RECOVERY_PER_SECOND: return new BuffRecoveryPerSecond(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_SKILL_COOLTIME_DOWN: return new BuffSkillCoolTimeDown(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_SPAWN: return new BuffSpawn(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_STUN:      return new BuffStun(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_ATTACK: return new BuffAttackUp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_SKILLATTACK: return new BuffSkillAttackUp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_GOLD_GAIN_UP: return new BuffGoldGetUp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_HOLLYBULLET: return new BuffHollyBullet(m_OwnerUnit);
            default :
                break;
        }

        return null;
    }

    private Buff CreatePassiveBuff(CommDefine.BUFF_TYPE buffType)
    {
        // Only three types have passive forms; any other type returns null and AddPassiveBuff then
        // adds nothing.
        switch (buffType)
        {
            case CommDefine.BUFF_TYPE.BT_DEAD_GET_HP: return new PassiveDeadGetHp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_HIT_GET_HP: return new PassiveHitGetHp(m_OwnerUnit);
            case CommDefine.BUFF_TYPE.BT_RECOVERY_PER_SECOND: return new PassiveRecoveryPerSecond(m_OwnerUnit);
            default:
                break;
        }

        return null;
    }

    protected event NonStopEventListenerBuffParam OnActiveBuffEvent;
    protected event NonStopEventListenerBuffParam OnDeactiveBuffEvent;
    
    public void InitEvent(NonStopEventListenerBuffParam activeBuffEvent, NonStopEventListenerBuffParam deactiveBuffEvent)
    {
        // Plain assignment replaces any handlers set earlier; either argument may be null because
        // both events are null-checked before raising.
        OnActiveBuffEvent = activeBuffEvent;
        OnDeactiveBuffEvent = deactiveBuffEvent;
    }


    /// <summary>
    /// 업데이트
    /// </summary>
    public virtual void OnUpdate()
    {
        // Walks backward so removing the current buff does not shift the entries still to be
        // visited.
        for (int i = m_listUseBuff.Count - 1; 0 <= i; --i)
        {
            Buff buff = m_listUseBuff[i];
            buff.OnUpdate();
            if (buff.IsActive() == false)//버프 비활성화 가능 여부
            {
                buff.OnEnd();//버프 비활성화
                m_listUnUseBuff.Add(buff);//리스트를 비활성 리스트로 옮기고
                m_listUseBuff.Remove(buff);//활성 리스트에서 지운다.
                if (OnDeactiveBuffEvent != null)
                {
                    OnDeactiveBuffEvent(buff);
                }
            }
        }

        // Passive buffs are ticked here but never checked for expiry.
        int nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            buff.OnUpdate();
        }

    }

    public void UpdateBuffAbilityInfo(ref AbilityInfo info)
    {
        // Each active buff adjusts the same info in list order; passive buffs do not contribute.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            buff.UpdateBuffAbilityInfo(ref info);
        }
    }

    public void AddBuff(HitInfo hitInfo)
    {
        List<rtData> listBuffItem = hitInfo.skill.GetBuffInfo();
        if (listBuffItem == null)
        {
            return;
        }
        rtDataBuff buffData;
        int nCount = listBuffItem.Count;
        for (int i = 0; i < nCount; ++i)
        {
            // The cast assumes every entry in the skill's buff list is an rtDataBuff.
            buffData = (rtDataBuff)listBuffItem[i];
            UnitInfo unitInfo = hitInfo.unitAttacker.GetUnitInfo();
            // The resist roll happens only when the attacker has unit info, otherwise the buff
            // goes straight on; the resist values read are the owner's, not the attacker's.
            if (unitInfo != null)
            {
                if (CheckCatchBuff(buffData.m_buffType) == false)
                {
                    // A resisted buff is skipped; later buffs from the same skill are still tried.
                    continue;
                }
            }
            AddBuff(buffData, hitInfo.skill, hitInfo.unitAttacker);
        }
    }

    /// <summary>
    /// Applies each buff linked to an item, with no source skill or attacker.
    /// </summary>
    public void AddBuff(rtDataBuffItem buffItem, float fRemainTime = 0.0f)
    {
        int nCount = buffItem.linkBuff.GetCount();
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = AddBuff((rtDataBuff)buffItem.linkBuff.GetLinkData(i));
            if (buff != null)
            {
                // The time is set after AddBuff so it follows the Init done there; zero or less
                // keeps whatever Init set, and failed adds are skipped.
                if (fRemainTime > 0.0f)
                {
                    buff.SetBuffRemainTime(fRemainTime);
                }
            }
        }
    }


    /// <summary>
    /// 버프를 추가한다. 버프의 값도 초기화 된다.
    /// </summary>
    /// <param name="buffData"></param>
    private Buff AddBuff(rtDataBuff buffData, SkillInfo skillInfo = null, Unit unitAttacker = null)
    {
        Buff buff = null;
        // A non-duplicable buff refreshes an existing one instead of stacking: first one with the
        // same data index, then the first same-type buff of equal or lower grade.
        if (buffData.m_bBuffDuplication == false)
        {
            buff = GetUseBuff(buffData.Index);
            if (buff == null)
            {
                int nCount = m_listUseBuff.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    Buff buffTemp = m_listUseBuff[i];
                    if (buffTemp.GetBuffType() == buffData.m_buffType)
                    {
                        // Meeting a same-type buff of a different kind ends the search, so a new
                        // instance is made even if a later same-type buff has a matching kind.
                        if (buffTemp.GetBuffKind() != buffData.m_buffKind)
                        {
                            break;
                        }
                        // Example: an active grade 2 buff receives new grade 3 data of the same
                        // type and kind and is re-initialised with it, while grade 1 data matches
                        // nothing here and is added as a second instance.
                        if (buffTemp.GetBuffGrade() <= buffData.m_nBuffGrade)
                        {
                            buff = buffTemp;
                            break;
                        }
                    }
                }
            }
        }

        if (buff == null)
        {
            // Duplicable buffs, and non-duplicable ones with no match, get a pooled or new
            // instance appended to the active list; a reused buff keeps its place.
            buff = CreateBuff(buffData.m_buffType);
            if (buff == null)
            {
                return null;
            }
            m_listUseBuff.Add(buff);
        }

        if (buff != null)
        {
            // Init also runs on reused buffs, so a refreshed buff takes the new data, skill and
            // attacker.
            buff.Init(buffData, skillInfo, unitAttacker);
        }

        // The activation event fires for refreshed buffs as well as new ones.
        if (OnActiveBuffEvent != null)
        {
            OnActiveBuffEvent(buff);
        }

        return buff;
    }

    /// <summary>
    /// 패시브 버프를 추가한다.
    /// </summary>
    /// <param name="buffType"></param>
    public void AddPassiveBuff(CommDefine.BUFF_TYPE buffType)
    {
        // A second add of the same passive type is ignored.
        Buff PassiveBuff = GetUsePassiveBuff(buffType);
        if (PassiveBuff != null)
        {
            return;
        }

        PassiveBuff = CreatePassiveBuff(buffType);
        if (PassiveBuff == null)
        {
            return;
        }

        m_listUsePassiveBuff.Add(PassiveBuff);
    }

    public void DelPassiveBuff(CommDefine.BUFF_TYPE buffType)
    {
        int nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            if (buff.GetBuffType() == buffType)
            {
                // Only the first match is removed, and returning at once keeps the cached count
                // from going stale.
                m_listUsePassiveBuff.Remove(buff);
                return;
            }
        }
    }
    
    /// <summary>
    /// 유닛이 타격을 입었을 때 실행
    /// </summary>
    public void OnHit()
    {
        // Active buffs are notified before passive ones; OnEnemyHit and OnEnemyDead keep the same
        // order.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            buff.OnHit();//버프가 유닛 피격에 대한 처리
        }

        nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            buff.OnHit();//버프가 유닛 피격에 대한 처리
        }
    }

    public void OnEnemyHit(double dDamage)
    {
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            buff.OnEnemyHit(dDamage);//버프가 적유닛 피격에 대한 처리
        }

        nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            buff.OnEnemyHit(dDamage);//버프가 적유닛 피격에 대한 처리
        }
    }

    public void OnAllBuffClear()
    {
        // Here the deactivation event fires before OnEnd, the reverse of OnUpdate's order, and
        // passive buffs are left untouched.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (OnDeactiveBuffEvent != null)
            {
                OnDeactiveBuffEvent(buff);
            }
            m_listUnUseBuff.Add(buff);//버프를 UnUse버프 리스트를 이동
            buff.OnEnd();//즉시 죽어라
        }
        m_listUseBuff.Clear();//쓰는 버프 리스트를 비운다
    }

    public void OnEnemyDead(double dDamage)
    {
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            buff.OnEnemyDead(dDamage);//버프가 적의 사망에 대한 처리
        }

        nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            buff.OnEnemyDead(dDamage);//버프가 적의 사망에 대한 처리
        }
    }

    /// <summary>
    /// 비활성 버프를 찾는다.
    /// </summary>
    private Buff GetUnUseBuff(CommDefine.BUFF_TYPE buffType)
    {
        int nCount = m_listUnUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUnUseBuff[i];
            if (buff.GetBuffType() == buffType)
            {
                // The buff leaves the pool here, so the caller must put it in the active list or
                // no list holds it.
                m_listUnUseBuff.Remove(buff);
                return buff;
            }
        }
        return null;
    }

    /// <summary>
    /// 활성 버프를 찾는다.
    /// </summary>
    public Buff GetUseBuff(CommDefine.BUFF_TYPE buffType)
    {
        // Returns the first active buff of the type, whatever its kind or grade.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (buff.GetBuffType() == buffType)
            {
                return buff;
            }
        }
        return null;
    }

    private Buff GetUseBuff(int nIndex)
    {
        // Matches on the buff's data index, the same value AddBuff passes as rtDataBuff.Index.
        List<Buff>.Enumerator enumerator = m_listUseBuff.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Buff buff = enumerator.Current;
            if (buff.GetBuffIndex() == nIndex)
            {
                return buff;
            }
        }

        return null;
    }

    private Buff GetUsePassiveBuff(CommDefine.BUFF_TYPE buffType)
    {
        int nCount = m_listUsePassiveBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUsePassiveBuff[i];
            if (buff.GetBuffType() == buffType)
            {
                return buff;
            }
        }

        return null;
    }

    public bool IsUseHoldConditionBuff()
    {
        // True if any active buff holds a condition; passive buffs are not checked.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (buff.IsHoldCondition() == true)
            {
                return true;
            }
        }
        return false;

    }

    public bool CheckHoldConditionBuff(rtDataBuff buffData)
    {
        if (buffData == null)
        {
            return false;
        }

        // Only the first active buff of the data's type is checked.
        Buff buff = GetUseBuff(buffData.m_buffType);
        return (buff != null && buff.IsHoldCondition() == true);
    }

    private bool CheckCatchBuff(CommDefine.BUFF_TYPE buffType)
    {
        // Only bleeding, freezing and stun can be resisted, each against the owner's matching
        // resist value, so the owner's unit info must exist for these types.
        if (buffType == CommDefine.BUFF_TYPE.BT_BLEEDING)
        {
            return CheckCatchBuff(m_OwnerUnit.GetUnitInfo().GetAbilityBleedingResistValue());
        }
        else if (buffType == CommDefine.BUFF_TYPE.BT_FREEZING)
        {
            return CheckCatchBuff(m_OwnerUnit.GetUnitInfo().GetAbilityFreezingResistValue());
        }
        else if (buffType == CommDefine.BUFF_TYPE.BT_STUN)
        {
            return CheckCatchBuff(m_OwnerUnit.GetUnitInfo().GetAbilityStunResistValue());
        }

        // Every other type lands without a roll.
        return true;
    }

    public bool CheckCatchBuff(float fResistValue)
    {
        // The landing chance is 1 minus resist: resist 0.3 gives 0.7, so a draw of 0.5 lands and
        // 0.8 does not. A resist of 1 or more never lands, and a negative resist always lands.
        float fResult = 1.0f - fResistValue;
        if (fResult > 0.0f)
        {
            float fRandom = Random.Range(0.0f, 1.0f);
            if (fResult > fRandom)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsUsableHitMotionBuff()
    {
        // A single active buff that forbids the hit motion blocks it; with no active buffs the
        // result is true.
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (buff.IsUsableHitMotion() == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsAggro()
    {
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (buff.GetBuffType() == CommDefine.BUFF_TYPE.BT_AGGRO)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsBuffHollyBullet()
    {
        int nCount = m_listUseBuff.Count;
        for (int i = 0; i < nCount; ++i)
        {
            Buff buff = m_listUseBuff[i];
            if (buff.GetBuffType() == CommDefine.BUFF_TYPE.BT_HOLLYBULLET)
            {
                return true;
            }
        }
        return false;
    }
}
