/*
 * On first activation spawns copies of the owner through the adventure mode, as many as the buff's
 * second value, and keeps them in a list. OnEnd despawns every copy and empties the list.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;
using System.Collections.Generic;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffCloneOneSelf : Buff
{
    /// <summary>
    /// Clones spawned by this activation, owned by this buff until OnEnd.
    /// </summary>
    private List<CloneOneSelf> m_listClone = new List<CloneOneSelf>();

    public BuffCloneOneSelf( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_CLONE_ONESELF;
    }

    protected override void Start()
    {
        base.Start();

        AdventureMode spawn = m_OwnerUnit.GetAdventureMode();

        // m_buffValue2 is the clone count: 3 spawns three clones.
        for ( int i = 0; i < m_BuffData.m_buffValue2; ++i )
        {
            // Needs the skill passed to Init, whose rune value is given to each clone.
            CloneOneSelf clone = spawn.CreateClone(m_OwnerUnit, m_SkillInfo.GetRuneSkillValue());

            m_listClone.Add( clone );
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        int count = m_listClone.Count;

        // The clone list is despawned after the base end logic, then cleared so a later activation
        // starts empty.
        for ( int i = 0; i < count; ++i )
        {
            CloneOneSelf clone = m_listClone[i];

            clone.OnDeSpawn();
        }

        m_listClone.Clear();
    }
}
