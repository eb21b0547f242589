/*
 * Buffs that change stats: each holds its own AbilityInfo, which subclasses fill in Start and
 * which UpdateBuffAbilityInfo adds into the aggregate passed in. OnEnd resets it to empty.
 * BuffAggro adds no stats and only reports its type.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class BuffAbility : Buff
{
    /// <summary>
    /// Filled in Start, so a refreshed buff does not add its values a second time.
    /// </summary>
    protected AbilityInfo m_AbilityInfo = new AbilityInfo();

    public BuffAbility(Unit ownerUnit) : base(ownerUnit)
    {
        
    }
    
    public override void UpdateBuffAbilityInfo( ref AbilityInfo info )
    {
        info.AddAbilityInfo( m_AbilityInfo );
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // Cleared after the base end logic, so the next activation starts from an empty set.
        m_AbilityInfo.Init();
    }
}

public class BuffAbilityInterface : Buff
{
    protected AbilityInfo m_AbilityInfo = new AbilityInfo();

    public BuffAbilityInterface(Unit ownerUnit)
        : base(ownerUnit)
    {

    }

    public override void UpdateBuffAbilityInfo(ref AbilityInfo info)
    {
        info.AddAbilityInfo(m_AbilityInfo);
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // Cleared after the base end logic, so the next activation starts from an empty set.
        m_AbilityInfo.Init();
    }
}

public class BuffAggro : Buff
{
    public BuffAggro(Unit ownerUnit) : base(ownerUnit)
    {
    }
    public override BUFF_TYPE GetBuffType()
    {
        // Only the type differs from the base buff.
        return BUFF_TYPE.BT_AGGRO;
    }
}
