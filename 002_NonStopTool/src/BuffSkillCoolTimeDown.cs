/*
 * Reduces the current cooldown of each active skill of the owner, except the skill that applied
 * the buff, by a fraction of that skill's maximum cooldown. This happens once, on first
 * activation.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class BuffSkillCoolTimeDown : Buff
{
    public BuffSkillCoolTimeDown(Unit ownerUnit)
        : base(ownerUnit)
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_SKILL_COOLTIME_DOWN;
    }

    protected override void Start()
    {
        base.Start();

        int count = m_OwnerUnit.GetUnitInfo().GetActiveSkills().Count;

        for ( int i = 0; i < count; ++i )
        {
			SkillInfo skillInfo = m_OwnerUnit.GetUnitInfo().GetActiveSkills()[i];

			// The skill that granted the buff is left alone.
			if ( skillInfo.GetSkillIndex() != m_SkillInfo.GetSkillIndex() )
			{
				// A 10-second maximum cooldown with a value of 0.3 cuts 3 seconds.
				float fTime = skillInfo.GetMaxCoolTime() * m_BuffData.m_buffValue;
				skillInfo.SetCurCoolTimeDown( fTime );
			}
        }
    }
}
