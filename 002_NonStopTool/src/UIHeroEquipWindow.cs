/*
 * Runs the hero equipment screen. Init creates four ability rows and stores the callbacks. SetInfo
 * instantiates the hero model once and then refreshes level, name and ability rows from the player
 * and unit info. An item can be previewed by copying the current loadout into a scratch unit info,
 * swapping the item in, and showing each ability's difference. Update enables each row by whether
 * the player's tokens cover its cost. Init must run before SetInfo so that the rows exist when
 * they are refreshed.
 */
using System.Collections.Generic;

using UnityEngine;

using static nonstopCommon.CommDefine;

public class UIHeroEquipWindow : MonoBehaviour
{
    private ViewerUnit m_unitView = null;

    private   PlayerGameInfo                          m_getPlayerGameInfo;
    private   PlayerUnitInfo                          m_getPlayerUnitInfo;
    /// <summary>
    /// Rows in creation order: Attack, SkillAttack, Defence, HP.
    /// </summary>
    private   List<UIHeroEquipMainAbility>            m_listHeroEquipMainAility = new List<UIHeroEquipMainAbility>();
    /// <summary>
    /// Scratch copy of the player's unit. A candidate item is swapped into it so the resulting
    /// stats can be compared with the real unit.
    /// </summary>
    private   UIHeroEquipUnitInfo                     m_unitInfoForEquipCompare = new UIHeroEquipUnitInfo();

    public Camera                                     m_ModelCamera;
    public Camera                                     m_UIModelCamera;
    public Camera                                     m_ExpandUICamera;

    public Transform                                  m_tranExpandUI;

    public Transform                                  m_tranModel;
    public Transform                                  m_tranExpandModel;
    public Transform                                  m_tranExpand;

    public UILabel                                    m_labelLevel;
    public UILabel                                    m_labelName;

    public Transform                                  m_tranMainAbility;
    public GameObject                                 m_prefabsMainAbility;

	public UIHeroEquipModelRotation                   m_ModelRotation;

    /// <summary>
    /// Whether the model currently sits under the expanded view; toggled by OnExpandModel.
    /// </summary>
    private  bool                                     m_bExpandModel = false;
    protected event NonStopEventListener              OnCloseEvent;
    protected event NonStopEventListenerBoolParam     OnExpandModelEvent;
    private  NonStopEventListenerMainAbilityTypeDoubleParam OnFixedEnchantEvent;

    public void OnLanguageChange()
    {
        int nCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nCount; ++i)
        {
            m_listHeroEquipMainAility[i].OnLanguageChange();
        }
    }

    public void Init(NonStopEventListenerBoolParam eventExpand, NonStopEventListener closeEvent, NonStopEventListenerMainAbilityTypeDoubleParam fixedEnchantEvent)
    {
        OnExpandModelEvent = eventExpand;
        OnCloseEvent = closeEvent;
        OnFixedEnchantEvent = fixedEnchantEvent;

        // Applies the current expansion state and reports it to the expand listener right away.
        ChangeExpandModel(m_bExpandModel);

        // Rows are stacked downward 100 units apart under m_tranMainAbility.
        Create(MainAbilityType.MAT_Attack, Vector3.zero, m_prefabsMainAbility);
        Create(MainAbilityType.MAT_SkillAttack, new Vector3(0.0f, -100.0f, 0.0f), m_prefabsMainAbility);
        Create(MainAbilityType.MAT_Defence, new Vector3(0.0f, -200.0f, 0.0f), m_prefabsMainAbility);
        Create(MainAbilityType.MAT_HP, new Vector3(0.0f, -300.0f, 0.0f), m_prefabsMainAbility);
    }

    public void SetInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, bool bViewMainAbility)
    {
        // The model is built only on the first call; later calls go straight to the refresh.
        if(m_unitView == null)
        {
            GameObject unitPrefab = UnitySingleton<ResourceManager>.Instance.GetUnitPrefab(unitInfo.GetUnitModelName());
            if(unitPrefab == null)
            {
                // If the prefab is missing, nothing is refreshed and m_unitView stays null.
                return;
            }

            Transform tranModel = (Transform)GameObject.Instantiate(unitPrefab.transform);
            GlobalFuntion.ResetShader(tranModel);
            tranModel.parent = m_tranModel;
            tranModel.localPosition = Vector3.zero;
            tranModel.localScale = Vector3.one;
            tranModel.localRotation = Quaternion.identity;
            // Moves m_tranModel and all its children, including the new model, onto the UIModel
            // layer.
            NGUITools.SetChildLayer(m_tranModel, LayerMask.NameToLayer("UIModel"));

            m_unitView = tranModel.gameObject.AddComponent<ViewerUnit>();
            m_unitView.SetUnitInfo(unitInfo);

            m_ModelRotation.SetViewerUnit(m_unitView);
        }

        RefreshEquipItemInfo(gameInfo, unitInfo);
    }

    public void RefreshEquipItemInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo)
    {
        m_getPlayerUnitInfo = unitInfo;
        m_getPlayerGameInfo = gameInfo;

        // Needs m_unitView, so this method can only run after SetInfo has created the model.
        m_unitView.ChangeEquipModel();

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append("Lv.");
        GlobalFuntion.strLocal.Append(m_getPlayerGameInfo.GetPlayerLevel());

        RUITools.SetLabelText(m_labelLevel, GlobalFuntion.strLocal);
        RUITools.SetLabelText(m_labelName, m_getPlayerGameInfo.GetNickName());

        int nCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nCount; ++i)
        {
            // For each row, level, fixed level and current and next values are taken for that
            // row's ability type. A type matching none of the four branches keeps both values at
            // 0.
            stMainAbilityInfo    mainAbilityInfo = m_getPlayerGameInfo.GetUnitEnchantValue(m_listHeroEquipMainAility[i].m_eType);
            int nLevel = m_getPlayerGameInfo.GetUnitEnchantLevel(m_listHeroEquipMainAility[i].m_eType);
            int nFixedLevel = m_getPlayerGameInfo.GetFixedUnitEnchantLevel(m_listHeroEquipMainAility[i].m_eType);
            double dAbilityValue = 0.0d;
            double dNextAbilityValue = 0.0d;
            if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_Attack)
            {
                dAbilityValue = m_getPlayerUnitInfo.GetAttackValue();
                dNextAbilityValue = m_getPlayerUnitInfo.GetNextUpgradeAttackValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_SkillAttack)
            {
                dAbilityValue = m_getPlayerUnitInfo.GetSkillAttackValue();
                dNextAbilityValue = m_getPlayerUnitInfo.GetNextUpgradeSkillAttackValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_Defence)
            {
                dAbilityValue = m_getPlayerUnitInfo.GetDefenceValue();
                dNextAbilityValue = m_getPlayerUnitInfo.GetNextUpgradeDefenceValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_HP)
            {
                dAbilityValue = m_getPlayerUnitInfo.GetMaxHp();
                dNextAbilityValue = m_getPlayerUnitInfo.GetNextUpgradeMaxHp();
            }

            // The cost is for the next fixed level, so fixed level 2 asks for the level-3 cost.
            // Any comparison shown earlier is then cleared.
            m_listHeroEquipMainAility[i].SetInfo(nLevel, nFixedLevel, dAbilityValue, dNextAbilityValue, GlobalFuntion.GetUnitUpGradeTokenCost(mainAbilityInfo.m_eMainAbilityType, nFixedLevel+1));
            m_listHeroEquipMainAility[i].SetCompareAbilityValue(0.0d);
        }

        // Rebuilds the scratch unit from the same data as the player, so comparisons start from
        // the current loadout.
        m_unitInfoForEquipCompare.SetInfo(unitInfo.GetUnitData());
        m_unitInfoForEquipCompare.SetLearnSkillInfo(m_getPlayerGameInfo.GetLearnSkillInfo());
        m_unitInfoForEquipCompare.SetActiveSkillInfo(m_getPlayerGameInfo.GetSlotSkillInfo());
        m_unitInfoForEquipCompare.SetEnchant(m_getPlayerGameInfo.m_listUnitEnchant);
        m_unitInfoForEquipCompare.SetEquipItem(m_getPlayerGameInfo.m_dicEquipedItemInfo);
        m_unitInfoForEquipCompare.SetArtifactItem(m_getPlayerGameInfo.m_listArtifact);
        m_unitInfoForEquipCompare.SetTitleItem(m_getPlayerGameInfo.m_dicTitleName);
    }

    public void SetCompareAbilityItem(ItemInfo itemInfo)
    {
        // A null item, an already equipped item or a non-equipment item clears every row's
        // comparison and restores the scratch loadout.
        if(itemInfo == null || itemInfo.GetEquiped() == true || itemInfo.GetItemType() != ITEM_TYPE.IT_EQUIP)
        {
            int nCount = m_listHeroEquipMainAility.Count;
            for(int i = 0; i < nCount; ++i)
            {
                m_listHeroEquipMainAility[i].SetCompareAbilityValue(0.0d);
            }

            SetInitCompareAbilityItem();
            return;
        }

        EquipItemInfo equipItemInfo = (EquipItemInfo)itemInfo;

        // The scratch loadout is restored first so that only this candidate differs. Without this,
        // a candidate previewed earlier in another slot would stay in the comparison.
        SetInitCompareAbilityItem();
        m_unitInfoForEquipCompare.SetEquipItem(equipItemInfo.GetEquipDeatilType(), equipItemInfo);

        int nAbilityCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nAbilityCount; ++i)
        {
            double dAbilityValue = 0.0d;

            if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_Attack)
            {
                // The difference is scratch minus current. Attack 1200 against 1000 shows as +200,
                // and 900 against 1000 shows as -100.
                dAbilityValue = m_unitInfoForEquipCompare.GetAttackValue() - m_getPlayerUnitInfo.GetAttackValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_SkillAttack)
            {
                dAbilityValue = m_unitInfoForEquipCompare.GetSkillAttackValue() - m_getPlayerUnitInfo.GetSkillAttackValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_Defence)
            {
                dAbilityValue = m_unitInfoForEquipCompare.GetDefenceValue() - m_getPlayerUnitInfo.GetDefenceValue();
            }
            else if (m_listHeroEquipMainAility[i].m_eType == MainAbilityType.MAT_HP)
            {
                dAbilityValue = m_unitInfoForEquipCompare.GetMaxHp() - m_getPlayerUnitInfo.GetMaxHp();
            }

            m_listHeroEquipMainAility[i].SetCompareAbilityValue(dAbilityValue);
        }
    }

    public void SetInitCompareAbilityItem()
    {
        m_unitInfoForEquipCompare.SetEquipItem(m_getPlayerGameInfo.m_dicEquipedItemInfo);
    }

    /// <summary>
    /// Instantiates one row under m_tranMainAbility and gives it its type and the OnEnchantStart
    /// callback. It is then added to the row list.
    /// </summary>
    private void Create(MainAbilityType eType, Vector3 vPos, GameObject objPrefab)
    {
        GameObject objEnchant = GameObject.Instantiate(objPrefab) as GameObject;
        objEnchant.transform.parent = m_tranMainAbility;
        objEnchant.transform.localPosition = vPos;
        objEnchant.transform.localScale = Vector3.one;

        UIHeroEquipMainAbility enchant = objEnchant.GetComponent<UIHeroEquipMainAbility>();
        enchant.Init(eType, new NonStopEventListenerUIEnchantParam(OnEnchantStart));
        m_listHeroEquipMainAility.Add(enchant);
    }

    /// <summary>
    /// Linear search by ability type; returns null when no row has that type.
    /// </summary>
    public UIHeroEquipMainAbility GetUIEnchant(MainAbilityType eType)
    {
        int nCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nCount; ++i)
        {
            if(m_listHeroEquipMainAility[i].m_eType == eType)
            {
                return m_listHeroEquipMainAility[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Opening resets the model's drag angle and collapses the expanded view, which also notifies
    /// the listener.
    /// </summary>
    public void Open()
    {
        m_ModelRotation.ReSet();
        ChangeExpandModel(false);
    }

    /// <summary>
    /// Each frame, a row is enabled only when its cost is at most the player's token count.
    /// </summary>
    void Update()
    {
        int nCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nCount; ++i)
        {
            bool bCost = m_listHeroEquipMainAility[i].GetCost() <= m_getPlayerGameInfo.GetToken();
            m_listHeroEquipMainAility[i].SetEnable(bCost);
        }
    }

    public void SetPosAndDepth(Vector3 cameraWorldPos, int depth)
    {
        // The UI model camera is placed one depth above the model camera.
        m_ModelCamera.depth = depth;
        m_UIModelCamera.depth = depth+1;

        m_tranExpandUI.position = cameraWorldPos;
    }

    public void OnExpandModel()
    {
        ChangeExpandModel(!m_bExpandModel);
    }

    /// <summary>
    /// Stores the state, notifies the listener and shows or hides the expanded panel. It then
    /// reparents the model, if one exists.
    /// </summary>
    public void ChangeExpandModel(bool bExpand)
    {
        m_bExpandModel = bExpand;

        if (OnExpandModelEvent != null)
            OnExpandModelEvent(m_bExpandModel);

        RUITools.SetActive(m_tranExpand, m_bExpandModel);

        if (m_unitView != null)
        {
            if (m_bExpandModel)
            {
                m_unitView.GetTrans().parent = m_tranExpandModel;
            }
            else
            {
                m_unitView.GetTrans().parent = m_tranModel;
            }

            // The local position, scale and rotation are reset so the model sits at the origin of
            // its new parent.
            m_unitView.GetTrans().localPosition = Vector3.zero;
            m_unitView.GetTrans().localScale = Vector3.one;
            m_unitView.GetTrans().localRotation = Quaternion.identity;
        }
    }

    public void OnDetailAbilityInfo()
    {
        UIDetailAbilityInfo selectUI = (UIDetailAbilityInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_DETAIL_ABILITY_INFO);
        selectUI.SetInfo(m_getPlayerUnitInfo);
    }

    public void OnTitleNameInfo()
    {
        UITitleName selectUI = (UITitleName)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_TITLENAME);
        selectUI.SetInfo(m_getPlayerGameInfo);
    }

    /// <summary>
    /// Returns false with no listener or too few tokens; otherwise it returns the listener's
    /// result. With cost 500 and 400 tokens, nothing is sent and false is returned.
    /// </summary>
    private bool OnEnchantStart(UIEnchant select)
    {
        if (OnFixedEnchantEvent != null && select.GetCost() <= m_getPlayerGameInfo.GetToken())
        {
            return OnFixedEnchantEvent(select.m_eType, select.GetCost());
        }

        return false;
    }

    /// <summary>
    /// Shows or hides the next-level indicator on every row.
    /// </summary>
    public void SetNextActive(bool bActive)
    {
        int nCount = m_listHeroEquipMainAility.Count;
        for(int i = 0; i < nCount; ++i)
        {
            m_listHeroEquipMainAility[i].SetNextActive(bActive);
        }
    }
}
