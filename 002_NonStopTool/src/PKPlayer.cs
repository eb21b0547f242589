/*
 * PKPlayer is a Player that reports the PK unit type and the monster detail type, so
 * Actor.AddTargetUnit on a player counts it as an enemy. It runs PK AI, and during manager setup
 * it applies equipment models from its PKUnitInfo.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;



public class PKPlayer : Player
{
    public override UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_PK;
    }

    public override UNIT_DETAIL_TYPE GetUnitDetailType()
    {
        return UNIT_DETAIL_TYPE.UDT_MONSTER;
    }

    protected override void CreateManager()
    {
        base.CreateManager();

        m_AI = new AIPK(this);
    }

    protected override void InitManager()
    {
        base.InitManager();
        PKUnitInfo pkUnitInfo = (PKUnitInfo)GetUnitInfo();
        ChangeEquipModel(pkUnitInfo.GetEquipItems());
    }

    public override void OnUpdate(GameModePhase modePhase)
    {
        base.OnUpdate(modePhase);
    }

    public override void OnPostUpdate()
    {
        base.OnPostUpdate();
    }

    public override void OnDead(HitInfo hitInfo)
    {
        base.OnDead(hitInfo);
    }
}
