/*
 * Adds a gold gain bonus equal to the buff value to the owner's stats while the buff is active.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class BuffGoldGetUp : BuffAbilityInterface
{
    public BuffGoldGetUp( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_GOLD_GAIN_UP;
    }

    protected override void Start()
    {
        base.Start();
        
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_GOLD_GAIN_UP;
        // The table value is used directly, with no clamp.
        info.m_fValue       = m_BuffData.m_buffValue;

        m_AbilityInfo.AddAbilityInfo( info );
    }
}
