/*
 * Adds a defence bonus equal to the buff value to the owner's stats while active.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class BuffDefenceUp : BuffAbilityInterface
{
    public BuffDefenceUp(Unit ownerUnit)
        : base(ownerUnit)
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_DEFENCE_UP;
    }

    protected override void Start()
    {
        base.Start();
        
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_DEFENCE_UP;
        // The table value is used directly, with no clamp.
        info.m_fValue = m_BuffData.m_buffValue;

        m_AbilityInfo.AddAbilityInfo( info );
    }
}
