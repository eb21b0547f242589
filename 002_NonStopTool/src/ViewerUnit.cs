/*
 * Display-only unit for lobby and UI screens that shows a player's equipment without the in-game
 * managers. It must receive a PlayerUnitInfo through SetUnitInfo before Start, because InitManager
 * and OnSpawn read the unit info and the equipment taken from it.
 */
using System.Collections.Generic;
using UnityEngine;
using static nonstopCommon.CommDefine;

public class ViewerUnit : Unit
{
    private ViewerAnimationManager          m_ViewerAnimationManager;
    protected Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> m_dicEquipedItemInfo = new Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo>();

    public ViewerUnit()
    {

    }

    protected override void CreateManager()
    {
        // Replaces the base setup entirely. The viewer animation manager also serves as the
        // general animation manager, so base code and lobby-specific calls share one object.
        m_ViewerAnimationManager = new ViewerAnimationManager();
        m_AnimationManager = m_ViewerAnimationManager;
        m_EffectManager = new EffectManager();
    }

    protected override void InitManager()
    {
        base.InitManager();

        ChangeEquipModel();

        // Switches to the lobby animator named after the unit model plus "_Lobby", hides the
        // shadow plane, and starts the idle pose.
        RuntimeAnimatorController rtAC = UnitySingleton<ResourceManager>.Instance.GetAnimatorController(m_UnitInfo.GetUnitModelName() + "_Lobby");
        m_ViewerAnimationManager.ChangeAnimatorController(rtAC);

        RUITools.SetActive(m_ModelControl.m_objShadowPlan, false);
        m_AnimationManager.Play("Lobby_Idle", true, false);
    }

    public override void OnSpawn()
    {
        m_UnitInfo.InitInfo();
    }

    /// <summary>
    /// Player를 사용하던 것에서 대체하는 용도 Info 변경
    /// </summary>
    public void SetUnitInfo(PlayerUnitInfo info)
    {
        // This overload accepts a PlayerUnitInfo and is chosen over the base method for that type.
        // It also stores the info's equipment, which ChangeEquipModel uses to build the model.
        base.SetUnitInfo(info);
        m_dicEquipedItemInfo = info.GetEquipItems();
    }

    public EquipItemInfo GetEquipItem(EQUIP_DETAIL_TYPE type)
    {
        EquipItemInfo ei = null;
        if (m_dicEquipedItemInfo.TryGetValue(type, out ei))
        {
            return ei;
        }
        return null;
    }

    public void ChangeEquipModel()
    {
        if (m_ModelControl != null)
        {
            var it = m_dicEquipedItemInfo.GetEnumerator();
            while (it.MoveNext())
            {
                var item = it.Current;
                var ei = item.Value;

                string strModelName = NonStopDataManager.GetMethod().GetKeyValue("PlayerBaseModelName").m_strValue;
                int nEquipItemLevel = 0;
                string strEnchant = string.Empty;

                if (ei != null)
                {
                    strModelName = ei.GetEquipPrefabsName();
                    nEquipItemLevel = ei.GetItemLevel();
                    strEnchant = ei.GetWeaponEnchantEffect();
                }

                m_ModelControl.ChangeParts(strModelName, strEnchant, item.Key, nEquipItemLevel);
            }
            // Runs after all parts have changed, so newly created parts also move to the UIModel
            // layer.
            NGUITools.SetChildLayer(m_Trans, LayerMask.NameToLayer("UIModel"));
        }
    }
}
