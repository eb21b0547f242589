using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffSpawn : Buff
{
    public BuffSpawn( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_SPAWN;
    }

    protected override void Start()
    {
        base.Start();

        AdventureMode spawn = m_OwnerUnit.GetAdventureMode();

        // buffValue 소환되는 몬스터 수
        // buffValue2 소환되는몬스터의 몬스터테이블 ID
        int count = (int)m_BuffData.m_buffValue;

        for ( int i = 0; i < count; ++i )
        {
            spawn.CreateSpawnBuffMonster( m_OwnerUnit, m_BuffData.m_buffValue2 );
        }
    }
}
