using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.CommDefine;

public class BuffGoldGetUp : BuffAbilityInterface
{
    public BuffGoldGetUp( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_GOLD_GET_UP;
    }

    /// <summary>
    /// Adds the gold drop rate bonus from buffValue for as long as the buff lasts.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        AbilityInfo.stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_PER_UP_GOLD_DROP;
        info.m_fValue       = m_BuffData.m_buffValue;

        m_AbilityInfo.AddAbilityInfo( info );
    }
}
