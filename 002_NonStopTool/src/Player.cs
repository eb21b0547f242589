/*
 * Player-controlled actor that connects its AI, buff events and equipment visuals to the Actor
 * base. CreateManager lets the base build its managers, then installs an AIPlayer as the AI. It
 * also routes buff add and remove notifications to OnAddBuff and OnSubBuff, which forward them to
 * the listeners set by SetEvent. An equipment change updates the unit info first, then the model
 * parts, then the base.
 */
using System.Collections.Generic;
using static nonstopCommon.CommDefine;

public class Player : Actor
{
    /// <summary>
    /// Once CreateManager has run, this is the same object as m_AI, kept with its concrete type for
    /// the PK switch.
    /// </summary>
    private AIPlayer    m_AIPlayer = null;
    
    public Player()
    {

    }

    protected event NonStopEventListenerBuffParam OnActiveBuffEvent;
    protected event NonStopEventListenerBuffParam OnDeactiveBuffEvent;


    public override UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_PLAYER;
    }

    public override UNIT_DETAIL_TYPE GetUnitDetailType()
    {
        return UNIT_DETAIL_TYPE.UDT_ALLY;
    }

    protected override void CreateManager()
    {
        base.CreateManager();

        m_AIPlayer = new AIPlayer(this);
        m_AI = m_AIPlayer;
        // Buff changes come back through OnAddBuff and OnSubBuff, which do nothing until SetEvent
        // supplies listeners.
        m_BuffManager.InitEvent(OnAddBuff, OnSubBuff);
    }

    protected override void InitManager()
    {
        base.InitManager();

        var pui = (PlayerUnitInfo)GetUnitInfo();
        // Models are built from the equipment already stored in the unit info, so a PlayerUnitInfo
        // must be set before Start runs.
        ChangeEquipModel(pui.GetEquipItems());
    }

    public void SetEvent(NonStopEventListenerDamageParam damageEvent, NonStopEventListenerHealParam healEvent, NonStopEventListenerHPGageParam hpGageEvent, NonStopEventListenerUnitHitInfoParam deadEvent,
        NonStopEventListenerBuffParam activeBuffEvent, NonStopEventListenerBuffParam deactiveBuffEvent,
        NonStopEventListenerStringParam alramLineEvent)
    {
        SetEvent(damageEvent, healEvent, hpGageEvent, deadEvent);
        OnActiveBuffEvent = activeBuffEvent;
        OnDeactiveBuffEvent = deactiveBuffEvent;
        m_AI.SetEvent(alramLineEvent);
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
        m_StateManager.StateDead(hitInfo, false);
        base.OnDead(hitInfo);
    }

    public override void OnHit(HitInfo hitInfo)
    {
        base.OnHit(hitInfo);
    }

    public override void OnRebirth()
    {
        m_AnimationManager.PlayRebirth();
    }

    public override void OnWin()
    {
        m_AnimationManager.PlayWin();
    }

    public override void SetEquipItem(Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> dicEquiped)
    {
        var pui = (PlayerUnitInfo)GetUnitInfo();
        // The unit info is updated before the model is rebuilt, so later reads of its equipment
        // match what is shown.
        pui.SetEquipItem(dicEquiped);

        ChangeEquipModel(dicEquiped);
        base.SetEquipItem(dicEquiped);
    }

    protected void ChangeEquipModel(Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> dicEquiped)
    {
        if (m_ModelControl != null)
        {
            var it = dicEquiped.GetEnumerator();
            while (it.MoveNext())
            {
                var item = it.Current;
                var ei = item.Value;

                // A slot whose item is null falls back to the base model name from the key-value
                // data, at level 0 with no enchant effect. Every listed slot is redrawn.
                string strModelName = NonStopDataManager.GetMethod().GetKeyValue("PlayerBaseModelName").m_strValue;
                string strEnchant = string.Empty;
                int nEquipItemLevel = 0;

                if (ei != null)
                {
                    strModelName = ei.GetEquipPrefabsName();
                    nEquipItemLevel = ei.GetItemLevel();
                    strEnchant = ei.GetWeaponEnchantEffect();
                }

                m_ModelControl.ChangeParts(strModelName, strEnchant, item.Key, nEquipItemLevel);
            }
        }
    }

    public bool UseActiveSkill(int nSkillIndex)
    {
        return m_AI.UseActiveSkill(nSkillIndex);
    }

    public void SetUseAutoActiveSkill(bool bUse)
    {
        m_AI.SetUseAutoActiveSkill(bUse);
    }

    public bool IsPlayingDeadAnimation()
    {
        // Reads the registered UST_DEAD state, which must be a StateDead for this cast.
        StateDead state = (StateDead)m_StateManager.GetState(STATES_TYPE.UST_DEAD);
        return state.IsPlayingDeadAnimation();
    }

    public void SetPKOnOff(bool bOnOff)
    {
        m_AIPlayer.SetPKOnOff(bOnOff);
    }

    public void OnAddBuff(Buff buff)
    {
        if(OnActiveBuffEvent != null)
        {
            OnActiveBuffEvent(buff);
        }
    }

    public void OnSubBuff(Buff buff)
    {
        if (OnDeactiveBuffEvent != null)
        {
            OnDeactiveBuffEvent(buff);
        }
    }
}
