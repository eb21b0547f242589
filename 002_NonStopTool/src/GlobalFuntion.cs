/*
 * Static helpers shared across the game: a running ID counter, a shared StringBuilder for building
 * save paths and messages, screen-resolution fitting, shader reassignment, upgrade-cost and reward
 * formulas fed from NonStopDataManager key values, and a world-to-UI position mapping. The cost
 * functions pick three table values by ability type and pass them to CalAbility. The survival-mode
 * functions read their thresholds from the same table on every call. The only state held is the ID
 * counter and the StringBuilder.
 */
using System.Text;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public static class GlobalFuntion
{
    /// <summary>
    /// File names appended to Application.persistentDataPath, hence the leading slash; the second
    /// name is the fallback LoadPlayerGameInfo tries when the first fails to load.
    /// </summary>
    public const string strGameDataName = "/playergame.bytes";
    public const string strGameDataJsonName = "/playergamet.bytes";
    public const string strRestBonusRewardName = "/playrerest.bytes";
    
    /// <summary>
    /// Pre-incremented on each call, so the first ID handed out is 101.
    /// </summary>
    private static int gCUID = 100;

    public static int      GetCreateCUID()
    {
        return ++gCUID;
    }

    /// <summary>
    /// Shared scratch buffer: every caller writes into this one instance, so each use clears it
    /// first and reads ToString before anything else touches it.
    /// </summary>
    public static StringBuilder strLocal = new StringBuilder(1024);
    public static void SetResolution(int nWidth, int nHeight)
    {
        // A screen at least as large as the target in both dimensions simply takes the target
        // size.
        if (Screen.width >= nWidth && Screen.height >= nHeight)
        {
            Screen.SetResolution(nWidth, nHeight, true);
            return;
        }

        // Otherwise the target aspect ratio is kept against the real screen with integer math. For
        // example, a 600x1200 screen with a 720x1280 target gives height 600*1280/720 = 1066,
        // which fits within 1200, so 600x1066 is set.
        int nCalcHeight = (Screen.width * nHeight) / nWidth;  //  비율 계산된 높이.
        int nCalcWidth = (Screen.height * nWidth) / nHeight;  //  비율 계산된 넓이.

        if (Screen.height >= nCalcHeight)
        {
            Screen.SetResolution(Screen.width, nCalcHeight, true);
            Debug.Log("Screen.SetResolution " + Screen.width + "*" + nCalcHeight);
        }
        else
        {
            Screen.SetResolution(nCalcWidth, Screen.height, true);
            Debug.Log("Screen.SetResolution " + nCalcWidth + "*" + Screen.height);
        }
    }

    public static float	GetScreenWidth()
	{
        // When an NGUI UIRoot exists, the first root's manual size is used instead of the physical
        // screen size.
        return UIRoot.list.Count > 0 ? UIRoot.list[0].manualWidth : Screen.width;				
	}

    public static float GetScreenHeight()
	{
        return UIRoot.list.Count > 0 ? UIRoot.list[0].manualHeight : Screen.height;				
	}
    public static void  ResetShader(GameObject go)
    {
        ResetShader(go.transform);
    }

    public static void ResetShader(Transform tr)
    {
        Renderer[] renderers = tr.GetComponentsInChildren<Renderer>();

        for (int rend = 0; rend < renderers.Length; ++rend)
        {
            Renderer curRend = renderers[rend];

            if (curRend == null || curRend.materials == null) continue;

            for (int i = 0; i < curRend.materials.Length; ++i)
            {
                Material mat = curRend.materials[i];
                // Each material gets the shader Shader.Find returns for its current shader's name,
                // rebinding it to whichever shader of that name is loaded.
                mat.shader = Shader.Find(mat.shader.name);
            }
        }
    }

    /// <summary>
    /// For an ability type outside the four branches all three values stay zero, and CalAbility
    /// then divides zero by zero, giving NaN.
    /// </summary>
    public static double GetUnitUpGradeGoldCost(CommDefine.MainAbilityType mainAbilityType, float fAddedLevel)
    {
        double dMinValue = 0.0f;
        double dUpValuePerLevel = 0.0f;
        double dUpValueRatePerLevel = 0.0f;

        if (mainAbilityType == CommDefine.MainAbilityType.MAT_Attack)
        {
            dMinValue           = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeGoldCostMinValue").m_dValue;
            dUpValuePerLevel    = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeGoldCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel= NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeGoldCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_HP)
        {
            dMinValue           = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeGoldCostMinValue").m_dValue;
            dUpValuePerLevel    = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeGoldCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel= NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeGoldCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_SkillAttack)
        {
            dMinValue = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeGoldCostMinValue").m_dValue;
            dUpValuePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeGoldCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeGoldCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_Defence)
        {
            dMinValue        = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeGoldCostMinValue").m_dValue;
            dUpValuePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeGoldCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeGoldCostUpValueRatePerLevel").m_dValue;
        }
        
        return CalAbility(fAddedLevel, dMinValue, dUpValuePerLevel, dUpValueRatePerLevel);
    }

    public static double GetUnitUpGradeTokenCost(CommDefine.MainAbilityType mainAbilityType, float fAddedLevel)
    {
        double dMinValue = 0.0f;
        double dUpValuePerLevel = 0.0f;
        double dUpValueRatePerLevel = 0.0f;

        if (mainAbilityType == CommDefine.MainAbilityType.MAT_Attack)
        {
            dMinValue           = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeTokenCostMinValue").m_dValue;
            dUpValuePerLevel    = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeTokenCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel= NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpgradeTokenCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_HP)
        {
            dMinValue           = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeTokenCostMinValue").m_dValue;
            dUpValuePerLevel    = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeTokenCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel= NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpgradeTokenCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_SkillAttack)
        {
            dMinValue = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeTokenCostMinValue").m_dValue;
            dUpValuePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeTokenCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpgradeTokenCostUpValueRatePerLevel").m_dValue;
        }
        else if (mainAbilityType == CommDefine.MainAbilityType.MAT_Defence)
        {
            dMinValue        = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeTokenCostMinValue").m_dValue;
            dUpValuePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeTokenCostUpValuePerLevel").m_dValue;
            dUpValueRatePerLevel = NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpgradeTokenCostUpValueRatePerLevel").m_dValue;
        }

        return CalAbility(fAddedLevel, dMinValue, dUpValuePerLevel, dUpValueRatePerLevel);
    }

    /// <summary>
    /// Closed form of a geometric sum: the minimum plus perLevel*(1+r)^k for k = 1..level. Example:
    /// min 100, perLevel 10, rate 0.1, level 2 gives 10*1.1 = 11, times (1.21 - 1) = 2.31, divided
    /// by 0.1 is 23.1, plus 100 is 123.1, truncated to 123.
    /// </summary>
    public static double CalAbility(float fAddedLevel, double dMinValue, double dUpValuePerLevel, double dUpValueRatePerLevel)
    {
        double dTemp1 = (dUpValuePerLevel * (1.0f + dUpValueRatePerLevel));
        double dTemp2 = (System.Math.Pow(1.0f + dUpValueRatePerLevel, fAddedLevel) - 1.0f);

        return System.Math.Truncate(dMinValue + ((dTemp1 * dTemp2) / dUpValueRatePerLevel));
    }

    public static Vector3 CalcFollowPosition(Camera gameCamera, Camera uiCamera, Vector3 vTargetPos)
    {
        // With either camera missing the result is Vector3.zero.
        if (uiCamera == null || gameCamera == null)
        {
            return Vector3.zero;
        }

        // The target is projected to the game camera's viewport, and that viewport point is mapped
        // into the UI camera's world space; z is zeroed so the result lies on the UI plane.
        Vector3 vTargetViewportPoint = gameCamera.WorldToViewportPoint(vTargetPos);
        Vector3 vTargetWorldPoint = uiCamera.ViewportToWorldPoint(vTargetViewportPoint);

        vTargetWorldPoint.z = 0;

        return vTargetWorldPoint;
    }

    /// <summary>
    /// Levels past SurvivalModeRebirthDay earn tokens per full step of two separate level sizes.
    /// Example with day 5, level_1 10 at 3 tokens, level_2 20 at 5 tokens: rebirth level 25 gives
    /// 20 levels, so 2*3 + 1*5 = 11 tokens on top of the minimum. Exactly at the rebirth day only
    /// the minimum is paid; below it the result is 0.
    /// </summary>
    public static double GetRebirthRewardCount(int nRebirthLevel)
    {
        double dLevel = nRebirthLevel - NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthDay").m_dValue;
        double dValue = 0.0f;
        if (dLevel > 0)
        {
            dValue =
            System.Math.Truncate(dLevel / NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthLevel_1").m_dValue) * NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthTokenPerLevel_1").m_dValue +
            System.Math.Truncate(dLevel / NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthLevel_2").m_dValue) * NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthTokenPerLevel_2").m_dValue;
        }
        else if(dLevel < 0)
        {
            return 0.0f;
        }
        
        return System.Math.Truncate(NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthMinToken").m_dValue + dValue);
    }

    public static double GetFutureTimeMachineCost(int nCurLiveDay, int nJumpLiveDay)
    {
        // Cost grows linearly with the steps crossed and is capped at
        // SurvivalModeJumpFutureMaxGem.
        double dValue = GetJumpStepCount(nCurLiveDay, nJumpLiveDay) * NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeJumpFutureGem").m_dValue;

        if (dValue > NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeJumpFutureMaxGem").m_dValue)
        {
            dValue = NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeJumpFutureMaxGem").m_dValue;
        }

        return dValue;
    }

    public static int GetJumpStepCount(int nCurLiveDay, int nJumpLiveDay)
    {
        // Counts ten-day blocks crossed, with days 1 to 10 in block 0: from day 5 to day 25 gives
        // (int)2.4 - (int)0.4 = 2.
        return (int)((nJumpLiveDay - 1) * 0.1f) - (int)((nCurLiveDay - 1) * 0.1f);
    }

    public static string    GetAchievementIDByPlatform(rtDataAchievement achieveData)
    {
        // Returns the Google achievement ID whatever the platform.
        return achieveData.m_GoogleAchievementID;
    }
}
