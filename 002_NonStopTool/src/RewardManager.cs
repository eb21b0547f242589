/*
 * Computes rewards from the game's data tables. These cover kill-streak gold for one skill,
 * weighted random item draws from reward groups, boss-clear and random-box rolls that first pick a
 * group by account level, monster gold by level, and gold earned while away. Kill counting is the
 * only instance state, and its calls run in order: StartKillCount names the skill, AddKillCount
 * counts matching kills, and CalKillCount pays out and resets both fields. Every other member is
 * static. The boss and random-box rolls choose an AccountInfo row by cumulative weight, then call
 * CalReward on that row's group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;


public class RewardManager
{
    int m_nSkillIndex;
    int m_nKillCount;

    public RewardManager()
    { }


    /// <summary>
    /// Sets only the skill; the count is not cleared here, so it relies on the previous
    /// CalKillCount having reset it to 0.
    /// </summary>
    public void StartKillCount(int nSkillIndex)
    {
        m_nSkillIndex = nSkillIndex;
    }

    public bool AddKillCount(HitInfo hitInfo)
    {
        // Hits with no skill, or from any other skill, are ignored and report false.
        if (hitInfo.skill == null || m_nSkillIndex != hitInfo.skill.GetSkillIndex())
            return false;

        m_nKillCount++;

        return true;
    }

    /// <summary>
    /// Pays out only when at least three kills were counted; below that the ref outputs stay
    /// untouched. Either way both counters are reset at the end.
    /// </summary>
    public void CalKillCount(float fLevel, ref rtDataKillCountReward rewardKillCountData, ref double dGoldReward)
    {
        if (m_nKillCount >= 3)
        {
            float fGoldApplyRate = 1f;
            rtDataKillCountReward lastRewardKillCountData = null;

            Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.KillCountReward);
            // Walks the KillCountReward table in enumeration order, taking each row's gold rate
            // and stopping at a row whose kill count equals the streak. With rows for 3, 4 and 5
            // kills, a streak of 4 stops on the 4 row. A streak of 9 matches nothing and ends
            // holding the last row and its rate.
            foreach (KeyValuePair<int, rtData> element in table)
            {
                rtDataKillCountReward data = (rtDataKillCountReward)element.Value;

                lastRewardKillCountData = data;
                fGoldApplyRate = data.m_GoldApplyRate;
                if (m_nKillCount == data.m_KillCount)
                {
                    rewardKillCountData = data;
                    break;
                }
            }

            // The last-row fallback applies only when the caller passed rewardKillCountData as
            // null; a non-null value passed in is kept when no row matches.
            if (rewardKillCountData == null)
                rewardKillCountData = lastRewardKillCountData;

            dGoldReward = RewardManager.GetMonsterRewardGold(fLevel, 1) *
                NonStopDataManager.GetMethod().GetKeyValue("IngameKillCountGoldApplyRate").m_dValue *
                fGoldApplyRate;
        }

        m_nSkillIndex = 0;
        m_nKillCount = 0;
    }



    /// <summary>
    /// Appends RewardCount weighted draws from one reward group to listRewardItem without clearing
    /// it, so the same item can come up more than once. Title-name items the player already owns
    /// leave the pool before the weights are summed and can never be drawn.
    /// </summary>
    public static void CalReward(
        rtDataEnum.TABLE eTableType, 
        int nRewardGroupIndex,
        int RewardCount,
        ref List<CItemBaseInfo> listRewardItem)
    {
        List<rtDataReward> listRewardData = new List<rtDataReward>();
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(eTableType);
        float fGetRateAdd = 0;

        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataReward data = (rtDataReward)element.Value;

            //이미 가지고 있는 칭호
            if (data.linkItem.GetData().m_itemType == ITEM_TYPE.IT_TITLENAME && UnitySingleton<PlayerGameInfo>.Instance.IsExistTitleName(data.linkItem.GetData().Index))
            {
                continue;
            }

            if (nRewardGroupIndex == data.m_GroupIndex)
            {
                listRewardData.Add(data);

                fGetRateAdd += data.m_GetRate;
            }
        }

        for (int i = 0; i < RewardCount; i++)
        {
            float fGetRate = 0;

            // Unity's float Random.Range includes both ends, so randRate lies in [0, total]. The
            // walk takes the first row whose running weight reaches it: with weights 10, 30 and
            // 60, a roll of 25 passes 10, stops at 40 and takes the second row. An empty group
            // adds nothing.
            float randRate = UnityEngine.Random.Range(0f, fGetRateAdd);
            int arrayRewardDataCount = listRewardData.Count;
            for (int j = 0; j < arrayRewardDataCount; j++)
            {
                rtDataReward data = listRewardData[j];

                fGetRate += data.m_GetRate;

                if (randRate <= fGetRate)
                {
                    rtDataItem itemData = data.linkItem.GetData();

                    // A row whose linked item has no data uses up the draw without adding an item.
                    if (itemData != null)
                        listRewardItem.Add(UnitySingleton<ItemManager>.Instance.CreateItem(itemData, data.m_ItemCount));

                    break;
                }
            }
        }
    }


    /// <summary>
    /// Sums boss weights over AccountInfo rows by position. nIndex counts every row, skipped ones
    /// too, and the loop stops after the nLevel-th row, while rows with Index below nLimitIndex add
    /// nothing. With nLevel 3 and no limit, rows one to three are summed. An nLevel of 0, or one
    /// past the row count, never matches, so every qualifying row is summed.
    /// </summary>
    public static int GetBossRewardWeightforAccount(int nLevel, int nLimitIndex = 0)
    {
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo);

        int nBossRewardWeightAdd = 0;
        
        int nIndex = 0;

        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataAccountInfo data = (rtDataAccountInfo)element.Value;

            ++nIndex;

            //계정 레벨
            if( data.Index < nLimitIndex)
                continue;

            nBossRewardWeightAdd += data.m_BossRewardWeight;

            if (nIndex == nLevel)
                break;
        }
        return nBossRewardWeightAdd;
    }

    /// <summary>
    /// Same positional sum as GetBossRewardWeightforAccount, but over the shop weights.
    /// </summary>
    public static int GetShopRewardWeightforAccount(int nLevel, int nLimitIndex = 0)
    {
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo);

        int nShopRewardWeightAdd = 0;
        
        int nIndex = 0;

        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataAccountInfo data = (rtDataAccountInfo)element.Value;

            ++nIndex;

            //계정 레벨
            if (data.Index < nLimitIndex)
                continue;

            nShopRewardWeightAdd += data.m_ShopRewardWeight;

            if (nIndex == nLevel)
                break;
        }

        return nShopRewardWeightAdd;
    }

    public static void CalBossClearReward(
        ref List<CItemBaseInfo> listRewardItem,
        int nLevel)
    {
        int nBossRewardWeightAdd = GetBossRewardWeightforAccount(nLevel);
        // Integer Random.Range excludes the maximum, so randRate falls in [0, total - 1].
        int randRate = UnityEngine.Random.Range(0, nBossRewardWeightAdd);
        int nBossRewardWeight = 0;

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo);
        // With weights 50, 30 and 20 and nLevel 2, the total is 80. A roll of 60 passes 50, stops
        // at 80, and draws one item from the second row's boss reward group.
        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataAccountInfo data = (rtDataAccountInfo)element.Value;

            nBossRewardWeight += data.m_BossRewardWeight;
            if (randRate < nBossRewardWeight)
            {
                CalReward(rtDataEnum.TABLE.BossReward, data.m_BossRewardGroupNumber, 1, ref listRewardItem);
                break;
            }
        }
    }

	/// <summary>
	/// Runs in one of two modes. When the box lists account-info indices, each index i gets
	/// m_GachaCount[i] draws; each draw picks an AccountInfo row at or above that index by shop
	/// weight, then one item from that row's RandomBoxItemList group. m_GachaCount needs at least
	/// as many entries as m_AccountInfoIndex. Otherwise each m_RandomGroupID[i] group is drawn
	/// m_GachaCount[i] times directly.
	/// </summary>
	public static void CalShopGachaItem(
 		rtDataRandomBox randomBoxData,
 		ref List<CItemBaseInfo> listRewardItem
	    ,int nLevel=0)
    {
		if(randomBoxData.m_AccountInfoIndex != null && randomBoxData.m_AccountInfoIndex.Length>0)
		{
			for(int i=0;i<randomBoxData.m_AccountInfoIndex.Length;++i)
			{
				for(int j=0;j<randomBoxData.m_GachaCount[i];++j)
				{
					// With the default nLevel of 0 the positional stop never fires, so the total
					// covers every row from the limit onward.
					int nShopRewardWeightAdd = GetShopRewardWeightforAccount(nLevel,randomBoxData.m_AccountInfoIndex[i]);
			        int randRate = UnityEngine.Random.Range(0, nShopRewardWeightAdd);
			        int nShopRewardWeight = 0;

			        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo);
			        foreach (KeyValuePair<int, rtData> element in table)
			        {
			            rtDataAccountInfo data = (rtDataAccountInfo)element.Value;

						// Skipping the same rows as the weight sum keeps the running total aligned
						// with the range the roll was drawn from.
						if(data.Index < randomBoxData.m_AccountInfoIndex[i])
							continue;

			            nShopRewardWeight += data.m_ShopRewardWeight;
			            if (randRate < nShopRewardWeight)
			            {
			                CalReward(rtDataEnum.TABLE.RandomBoxItemList, data.m_ShopRewardGroupNumber, 1, ref listRewardItem);
			                break;
			            }
			        }
				}
			}
		}
		else
		{
			for (int i=0; i < randomBoxData.m_RandomGroupID.Length; ++i)
			{
				CalReward(rtDataEnum.TABLE.RandomBoxItemList, randomBoxData.m_RandomGroupID[i], randomBoxData.m_GachaCount[i], ref listRewardItem);
			}
		}
    }

    /// <summary>
    /// Level-scaled base gold from three key values through CalAbility, multiplied by fAddRate;
    /// callers in this class pass 1.
    /// </summary>
    public static double GetMonsterRewardGold(float fLevel, float fAddRate)
    {
        double dGold =
            GlobalFuntion.CalAbility(fLevel,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldMinValue").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldUpValuePerLevel").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldMinValueUpValueRatePerLevel").m_dValue);

        dGold *= fAddRate;

        return dGold;
    }

    public static void CalRestBonusReward(
        CRestBonusRewardInfo restInfo,
        PlayerUnitInfo unitInfo,
        ref int nHunterMonsterCount,
        ref double dReward,
        ref string strDebugString)
    {
        // Elapsed time is local DateTime.Now minus the stored last-play time; the overload then
        // does the work using the stored stage level.
        TimeSpan restTime = System.DateTime.Now - restInfo.m_LastPlayDateTime;
        RewardManager.CalRestBonusReward(restTime, restInfo.m_nStageLevel, unitInfo, ref nHunterMonsterCount, ref dReward, ref strDebugString);
    }

    /// <summary>
    /// Estimates idle gold as the kills made during the capped rest window times the gold per kill.
    /// Rests shorter than IngameRestBonusRewardMinTime seconds return early and leave every output
    /// unchanged, and strDebugString is never written.
    /// </summary>
    public static void CalRestBonusReward(
        TimeSpan restTime,
        int level,
        PlayerUnitInfo unitInfo,
        ref int nHunterMonsterCount,
        ref double dReward,
        ref string strDebugString)
    {
        int nRestRewardMinTime = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardMinTime").m_dValue;

        if (restTime.TotalSeconds < nRestRewardMinTime)
            return;

        // Seconds per attack: the normal interval shortened by attack speed, so a speed-up value
        // of 0.5 turns 1.5 s into 1 s.
        float normalAttackTime = (float)NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardNormalTime").m_dValue
                                 / (1f + unitInfo.GetAbilityAttackSpeedUpValue());

        double dHp = 
            GlobalFuntion.CalAbility(level,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyHpMinValue").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyHpUpValuePerLevel").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyHpUpValueRatePerLevel").m_dValue);

        double dDefence =
            GlobalFuntion.CalAbility(level,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDefenceMinValue").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDefenceUpValuePerLevel").m_dValue,
            NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDefenceUpValueRatePerLevel").m_dValue);

        double dReward_Perframe = GetMonsterRewardGold(level, 1f);

        double dAttack = unitInfo.GetAttackValue() - dDefence;
        // When defence absorbs all attack no monster can be killed, so both outputs are zeroed.
        if (dAttack <= 0)
        {
            nHunterMonsterCount = 0;
            dReward = 0;
            return;
        }
        // Time per kill is the hits needed, kept fractional, times the attack interval, floored at
        // one interval.
        float hunterTime = (float)(dHp / dAttack) * normalAttackTime;
        if (hunterTime < normalAttackTime)
            hunterTime = normalAttackTime;

        // Holds the longest rewarded span, max minus min. With min 600 and max 28800 that is 28200
        // seconds. A rest of 3600 gives a window of 3000, and at 2 seconds per kill that is 1500
        // monsters.
        int nRestRewardMaxTime = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardMaxTime").m_dValue - nRestRewardMinTime;
        
        double restRewardTime = restTime.TotalSeconds - nRestRewardMinTime;
        if(restRewardTime > nRestRewardMaxTime)
            restRewardTime = nRestRewardMaxTime;

        nHunterMonsterCount = (int)(restRewardTime / hunterTime);
        dReward = nHunterMonsterCount * (double)dReward_Perframe *
                  NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardCorrectionValue_1").m_dValue;
    }
}
