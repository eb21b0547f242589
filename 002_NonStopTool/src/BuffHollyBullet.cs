/*
 * Gives the owner a special skill while active: Start loads the skill row whose id is the buff's
 * second value and wraps it in a new SkillInfo, which other code reads through the getter. The
 * usual effect handling is replaced by switching the owner's holy-bullet buff effect on and off.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class BuffHollyBullet : Buff
{
    /// <summary>
    /// Null until the first Start; replaced with a new instance on each activation.
    /// </summary>
    protected SkillInfo         m_HollyBulletSkillInfo;

    public BuffHollyBullet(Unit ownerUnit)
        : base(ownerUnit)
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_HOLLYBULLET;
    }

    protected override void Start()
    {
        base.Start();
        
        // m_buffValue2 is the id of the row in the Skill table.
        rtDataSkill hollyBulletSkillData = (rtDataSkill)NonStopDataManager.GetMethod().GetData( rtDataEnum.TABLE.Skill, m_BuffData.m_buffValue2 );

        m_HollyBulletSkillInfo = new SkillInfo();
        m_HollyBulletSkillInfo.SetInfo( hollyBulletSkillData );
    }

    protected override void CreateBuffEffect()
    {
        // Unlike the base version, there is no created-effect guard here; the owner's effect is
        // switched on each time.
        m_OwnerUnit.ShowHolyBulletEffect( HollyBulletEffectUse.HBEU_Buff, true );
    }

    protected override void DeleteBuffEffect()
    {
        // Switches the effect off; the created flag of the base class is not used.
        m_OwnerUnit.ShowHolyBulletEffect( HollyBulletEffectUse.HBEU_Buff, false );
    }

    public SkillInfo GetHollyBulletSkillInfo()
    {
        return m_HollyBulletSkillInfo;
    }
}
