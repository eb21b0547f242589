/*
 * Builds item instances from table rows and rolls random content for them: equipment sub abilities
 * and the artifact shop list. CreateItem fills an item for its type, and for equipment calls
 * SetSubAbility. SetSubAbility looks up enchant data, lets SetSubAbilityDataList fill the shared
 * m_listSubAbility pool and sum its weights, then draws from that pool once per rolled count. The
 * two artifact refresh methods fill the parallel candidate and weight lists, hand them to the
 * weighted random helpers, and rewrite the caller's list in place. The shared lists are cleared at
 * the start of each call, so they only hold data for the call in progress.
 */
using AvoEx;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : UnitySingleton<ItemManager>
{
    /// <summary>
    /// Candidate pool for the equipment being rolled; it is filled by SetSubAbilityDataList and
    /// read by GetRandomEquipSubAbilityData, so the fill must run before any draw.
    /// </summary>
    private List<nonstopCommon.Data.rtDataSubAbilityValueRate> m_listSubAbility = new List<nonstopCommon.Data.rtDataSubAbilityValueRate>();

    /// <summary>
    /// Artifacts that can be offered in the current refresh; kept index-aligned with
    /// m_listArtfiactRandomWeight.
    /// </summary>
    private List<nonstopCommon.Data.rtDataArtifact> m_listArtifactBuyableItemData = new List<rtDataArtifact>();

    /// <summary>
    /// Weight of each candidate in m_listArtifactBuyableItemData, at the same index.
    /// </summary>
    private List<int> m_listArtfiactRandomWeight = new List<int>();

    /// <summary>
    /// Artifacts keep their amount in m_nLevel with m_dCount fixed at 0, so dCount is truncated to
    /// int for them; other types store dCount as is.
    /// </summary>
    public CItemBaseInfo CreateItem(nonstopCommon.Data.rtDataItem rtItem, double dCount = 1)
    {
        switch (rtItem.m_itemType)
        {
            case ITEM_TYPE.IT_EQUIP:
                {
                    nonstopCommon.Data.rtDataEquip rtEquip = (nonstopCommon.Data.rtDataEquip)rtItem;
                    CEquipItemInfo equipInfo = new CEquipItemInfo();
                    equipInfo.m_dCount = dCount;
                    equipInfo.m_nDataIndex = rtItem.Index;
                    // The level must be set before SetSubAbility, because the enchant lookup there
                    // reads equipInfo.m_nLevel.
                    equipInfo.m_nLevel = 1;
                    SetSubAbility(equipInfo, rtEquip);
                    return equipInfo;
                }
            case ITEM_TYPE.IT_ARTIFACT:
                {
                    return new CItemBaseInfo
                    {
                        m_dCount = 0,
                        m_nDataIndex = rtItem.Index,
                        m_nLevel = (int)dCount
                    };
                }
            case ITEM_TYPE.IT_SOULSTONE:
                {
                    // Both spawn times are set to the same fixed past local time.
                    return new CSoulStoneItemInfo
                    {
                        m_dCount = dCount,
                        m_nDataIndex = rtItem.Index,
                        m_nLevel = 0,
                        m_lastSpawnDateTime = new System.DateTime(2016, 1, 1, 0, 0, 0, System.DateTimeKind.Local),
                        m_nextSpawnDateTime = new System.DateTime(2016, 1, 1, 0, 0, 0, System.DateTimeKind.Local)
                    };
                }
        }

        // All other item types keep the count as given and start at level 0.
        return new CItemBaseInfo
        {
            m_dCount = dCount,
            m_nDataIndex = rtItem.Index,
            m_nLevel = 0
        };

    }

    /// <summary>
    /// Rebuilds the sub abilities from scratch for the equipment's grade and current level. Each
    /// draw is independent, so the same pool entry can be chosen more than once.
    /// </summary>
    public void SetSubAbility(CEquipItemInfo equipInfo, nonstopCommon.Data.rtDataEquip rtEquip)
    {
        equipInfo.m_listSubAbility.Clear();

        nonstopCommon.Data.rtDataEquipEnchant rtEquipEnchant = ItemManager.GetEquipEnchantData(rtEquip.m_Grade, equipInfo.m_nLevel);

        var maxAbilityGetRate = SetSubAbilityDataList(rtEquip, rtEquipEnchant);


        // The count is rolled before any draw. A roll of 0 leaves the list empty.
        int nEquipSubAbilityCount = GetEquipSubAbilityCount(rtEquip);
        for (int i = 0; i < nEquipSubAbilityCount; ++i)
        {
            nonstopCommon.Data.rtDataSubAbilityValueRate rtSubAbility = GetRandomEquipSubAbilityData(maxAbilityGetRate);
            stAbilityInfo info;
            info.m_eAbilityType = rtSubAbility.m_AbilityType;
            info.m_fValue = rtSubAbility.m_AbilityValue;
            equipInfo.m_listSubAbility.Add(info);
        }
    }


    /// <summary>
    /// Picks a count by cumulative rates. For example, with rates [0.5, 0.3, 0.2] and a roll of
    /// 0.6, the total reaches 0.5 (no match) and then 0.8 (match), so m_SubAbilityCount[1] is
    /// returned. It returns 0 if the roll is above the sum of all rates.
    /// </summary>
    private int GetEquipSubAbilityCount(nonstopCommon.Data.rtDataEquip rtEquip)
    {
        float fRoundVal = UnityEngine.Random.Range(0.0f, 1.0f);
        float fTotalRate = 0.0f;

        for (int i = 0; i < rtEquip.m_SubAbilityCountRate.Length; ++i)
        {
            fTotalRate += rtEquip.m_SubAbilityCountRate[i];
            if (fRoundVal <= fTotalRate)
            {
                return rtEquip.m_SubAbilityCount[i];
            }
        }



        return 0;
    }


    /// <summary>
    /// Linear scan of the EquipEnchant table. It returns the first row matching both grade and
    /// enchant value in dictionary order, or null when none matches.
    /// </summary>
    public static nonstopCommon.Data.rtDataEquipEnchant GetEquipEnchantData(EQUIP_GRADE equipGrade, int nLevel)
    {
        Dictionary<int, nonstopCommon.Data.Engine.rtData> rtTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.EquipEnchant);

        foreach (var data in rtTable)
        {
            nonstopCommon.Data.rtDataEquipEnchant rtData = (nonstopCommon.Data.rtDataEquipEnchant)data.Value;
            if (rtData.m_Grade == equipGrade && rtData.m_EnchantValue == nLevel)
            {
                return rtData;
            }
        }

        return null;


    }


    /// <summary>
    /// Collects every SubAbilityValueRate row whose group is one of the equipment's groups and
    /// whose upgrade number is listed in the enchant row, and returns the summed weight. A row is
    /// added once per matching pair, so a value repeated in either array adds it again and adds its
    /// weight again.
    /// </summary>
    private int SetSubAbilityDataList(nonstopCommon.Data.rtDataEquip rtEquip, nonstopCommon.Data.rtDataEquipEnchant rtEquipEnchant)
    {
        m_listSubAbility.Clear();

        int nMax_AbilityGetRate = 0;

        Dictionary<int, nonstopCommon.Data.Engine.rtData> rtTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.SubAbilityValueRate);

        foreach (var data in rtTable)
        {
            nonstopCommon.Data.rtDataSubAbilityValueRate rtData = (nonstopCommon.Data.rtDataSubAbilityValueRate)data.Value;

            for (int i = 0; i < rtEquip.m_SubAbilityGroupNumber.Length; ++i)
            {
                if (rtData.m_GroupNumber == rtEquip.m_SubAbilityGroupNumber[i])
                {
                    for (int j = 0; j < rtEquipEnchant.m_SubAbilityUpgradeNumber.Length; ++j)
                    {
                        if (rtEquipEnchant.m_SubAbilityUpgradeNumber[j] == rtData.m_UpgradeNumber)
                        {
                            nMax_AbilityGetRate += rtData.m_AbilityWeight;
                            m_listSubAbility.Add(rtData);
                        }
                    }

                }
            }

        }

        return nMax_AbilityGetRate;
    }

    /// <summary>
    /// Weighted draw over m_listSubAbility. The integer Random.Range excludes its upper bound, so
    /// the roll is in 1..max. For example, with weights [3, 5] the max is 8; a roll of 4 passes 3
    /// and stops at 8, giving the second entry. It returns null if the pool is empty.
    /// </summary>
    private nonstopCommon.Data.rtDataSubAbilityValueRate GetRandomEquipSubAbilityData(int nMaxAbilityGetRate)
    {
        int nRoundVal = UnityEngine.Random.Range(1, nMaxAbilityGetRate + 1);
        int nTotalRate = 0;

        int nListSubAbilityCount = m_listSubAbility.Count;
        for (int i = 0; i < nListSubAbilityCount; ++i)
        {
            nTotalRate += m_listSubAbility[i].m_AbilityWeight;
            if (nRoundVal <= nTotalRate)
            {
                return m_listSubAbility[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces one offered artifact in place. The first entry with data index nChangeIndex is
    /// removed and its position is remembered. If no entry matches, the new pick is inserted at
    /// position 0.
    /// </summary>
    public List<CItemBaseInfo> RefreshOneArtifactItem(List<CItemBaseInfo> listBuyItem, int nChangeIndex, PlayerGameInfo gameInfo)
    {
        m_listArtifactBuyableItemData.Clear();
        m_listArtfiactRandomWeight.Clear();

        int nListCount = listBuyItem.Count;
        int nSaveIndex = 0;
        for (int i = 0; i < nListCount; ++i)
        {
            if (listBuyItem[i].m_nDataIndex == nChangeIndex)
            {
                // The break after removal matters, because the loop bound was captured before the
                // list shrank.
                listBuyItem.Remove(listBuyItem[i]);
                nSaveIndex = i;
                break;
            }
        }

        Dictionary<int, nonstopCommon.Data.Engine.rtData> rtTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Artifact);

        // The removed artifact is no longer in listBuyItem, so it can be picked again.
        foreach (var data in rtTable)
        {
            nonstopCommon.Data.rtDataArtifact rtData = (nonstopCommon.Data.rtDataArtifact)data.Value;

            bool bSkip = true;
            nListCount = listBuyItem.Count;
            for (int i = 0; i < nListCount; ++i)                // 이미 리스트에 포함되어 있는 아이템이라면 넘어가자
            {
                if (listBuyItem[i].m_nDataIndex == rtData.Index)
                {
                    bSkip = false;
                    break;
                }
            }

            // An owned artifact whose level has reached the length of m_AbilityValue is at its cap
            // and is not offered.
            var itemInfo = gameInfo.GetItem(rtData.Index);
            if (itemInfo != null
                && itemInfo.GetItemLevel() >= rtData.m_AbilityValue.Length)
            {
                bSkip = false;
            }

            if (bSkip)
            {
                m_listArtifactBuyableItemData.Add(rtData);

                int itemLevel = 0;
                if (itemInfo != null)
                {
                    itemLevel = itemInfo.GetItemLevel();
                }
                // Weight is indexed by the current level: 0 when not owned, otherwise the owned
                // level. The cap check above keeps that level below the length of m_AbilityValue.
                m_listArtfiactRandomWeight.Add(rtData.m_Weight[itemLevel]);
            }
        }

        int nRandValue = 0;

        var rand = TelrariaFuntion.Random(m_listArtifactBuyableItemData.ToArray(), m_listArtfiactRandomWeight.ToArray(), ref nRandValue);
        // If nothing is drawn, the list is returned one entry shorter.
        if (rand != null)
        {
            CItemBaseInfo item = new CItemBaseInfo();
            item.m_nDataIndex = rand.Index;
            item.m_nLevel = 0;
            listBuyItem.Insert(nSaveIndex, item);
        }


        return listBuyItem;
    }

    /// <summary>
    /// Replaces the whole offer with three weighted picks. The current entries are excluded from
    /// the candidates, so the new set never repeats an artifact that was on screen.
    /// </summary>
    public List<CItemBaseInfo> RefreshArtifactItemList(List<CItemBaseInfo> listBuyItem, PlayerGameInfo gameInfo)
    {
        m_listArtifactBuyableItemData.Clear();
        m_listArtfiactRandomWeight.Clear();

        Dictionary<int, nonstopCommon.Data.Engine.rtData> rtTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Artifact);

        foreach (var data in rtTable)
        {
            nonstopCommon.Data.rtDataArtifact rtData = (nonstopCommon.Data.rtDataArtifact)data.Value;

            bool bSkip = true;
            int nListCount = listBuyItem.Count;
            for (int i = 0; i < nListCount; ++i)                // 이미 리스트에 포함되어 있는 아이템이라면 넘어가자
            {
                if (listBuyItem[i].m_nDataIndex == rtData.Index)
                {
                    bSkip = false;
                    break;
                }
            }

            var itemInfo = gameInfo.GetItem(rtData.Index);
            if (itemInfo != null
                && itemInfo.GetItemLevel() >= rtData.m_AbilityValue.Length)
            {
                bSkip = false;
            }

            if (bSkip)
            {
                m_listArtifactBuyableItemData.Add(rtData);
                int itemLevel = 0;
                if (itemInfo != null)
                {
                    itemLevel = itemInfo.GetItemLevel();
                }
                m_listArtfiactRandomWeight.Add(rtData.m_Weight[itemLevel]);
            }
        }

        // With fewer than three candidates, it returns null and leaves the caller's list
        // unchanged.
        if (m_listArtifactBuyableItemData.Count < 3)
            return null;

        listBuyItem.Clear();
        // The list is cleared above only after the candidate check passes; new entries start at
        // level 0.
        var rand = TelrariaFuntion.RandomList(3, m_listArtifactBuyableItemData.ToArray(), m_listArtfiactRandomWeight.ToArray(), false);
        for (int i = 0; i < rand.Count; ++i)
        {
            CItemBaseInfo item = new CItemBaseInfo();
            item.m_nDataIndex = rand[i].Index;
            item.m_nLevel = 0;
            listBuyItem.Add(item);
        }

        return listBuyItem;
    }
}
