/*
 * Title item whose ability set is built from its table row when its data is set, and whose count
 * can only rise from zero.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;

public class TitleNameItemInfo : ItemInfo
{
    protected nonstopCommon.Data.rtDataTitleName m_TitleNameItemData = null;

    protected AbilityInfo m_AbilityInfo = new AbilityInfo();
    //-----------------------------------------------------------------
    //--- 함수
    //-----------------------------------------------------------------
    public TitleNameItemInfo()
        : base()
    {

    }

    public void SetTitleNameData(nonstopCommon.Data.rtDataTitleName itemData, CItemBaseInfo baseInfo)
    {
        SetData(itemData, baseInfo);

        m_TitleNameItemData = itemData;

        SetAbility();
    }

    private void SetAbility()
    {
        m_AbilityInfo.Init();
        // Type and value arrays are read as parallel arrays paired by position; the type array's
        // length sets how many entries are added.
        for(int i = 0; i < m_TitleNameItemData.m_AbilityType.Length; ++i)
        {
            stAbilityInfo info;
            info.m_eAbilityType = m_TitleNameItemData.m_AbilityType[i];
            info.m_fValue = m_TitleNameItemData.m_AbilityValue[i];
            m_AbilityInfo.AddAbilityInfo(info);
        }
    }

    public override void AddCount(double dAddCount)
    {
        // Once the count is above zero, further additions are ignored: a count of 0 plus 1 gives
        // 1, and adding again leaves it at 1.
        if( m_ItemBaseInfo.m_dCount > 0)
        {
            return;
        }
        base.AddCount(dAddCount);
    }
    //-----------------------------------------------------------------
    //--- Get
    public nonstopCommon.Data.rtDataTitleName GetTitleNameData()
    {
        return m_TitleNameItemData;
    }

    public AbilityInfo GetAbilityInfo()
    {
        return m_AbilityInfo;
    }

    //-----------------------------------------------------------------
}
