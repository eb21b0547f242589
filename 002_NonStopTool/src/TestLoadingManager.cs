/*
 * Holds test parameters set in the Inspector for a stage test run, and a helper that puts a chosen
 * test skill into a player skill slot. Shared_TestInfo carries one static loaded flag.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public static class Shared_TestInfo
{
    /// <summary>
    /// Static, so it keeps its value across scene loads within one run.
    /// </summary>
    public static bool m_bLoadedTestInfo = false;
}


public class TestLoadingManager : MonoBehaviour
{
    public int m_PlayerLevel = 1;
    public int m_StageIndex;
    public TEST_Type m_eTestType = TEST_Type.Test_Survival;
    public int m_nLiveDay = 1;
    public int m_nClearDay = 1;
    public bool m_bBossTest;

    public bool m_bBonusTest;
    public bool m_bCampsite;
    public double m_GoldCount;
    public double m_GemCount;
    public double m_TokenCount;
    public double m_MedalCount;
    public double m_EnchanteStoneCount;
    public stTestItem[] m_AddItem;

    public TEST_Skill m_eTestSkill1 = TEST_Skill.Test_회전배기;
    public TEST_Skill m_eTestSkill2 = TEST_Skill.Test_고속이동공격;
    public TEST_Skill m_eTestSkill3 = TEST_Skill.Test_도약;
    public int m_AttackLevel = 1;
    public int m_DefenceLevel = 1;
    public int m_SkillAttackLevel = 1;
    public int m_HPLevel = 1;

    public void Init()
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded)
            return;
    }

    /// <summary>
    /// Writes the slot's skill index and rune index from the test enum. A member with no mapping
    /// gives 0, and the method stops with the slot holding 0. Otherwise, if the player has not
    /// learned the skill, a learned entry is built with the selected rune as its only learned rune
    /// and appended. An entry that already exists is left as it is.
    /// </summary>
    void SetTestSkill(int nIndex, TEST_Skill skillType)
    {
        CSkillSlotInfo slotInfo = UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo(nIndex);
        slotInfo.m_nSkillIndex = GetSkillIndex(skillType);
        slotInfo.m_nSelectRuneIndex = GetRuneIndex(skillType);
        if (slotInfo.m_nSkillIndex == 0)
            return;

        //배운 스킬엔 추가로  룬 데이터만 추가 한다.
        PlayerSkillInfo learnSkill = UnitySingleton<PlayerGameInfo>.Instance.GetLearnSkillInfo(slotInfo.m_nSkillIndex);
        if (learnSkill == null)
        {
            learnSkill = new PlayerSkillInfo();
            CSkillLearnInfo learnInfo = new CSkillLearnInfo();
            learnInfo.m_nSkillIndex = slotInfo.m_nSkillIndex;
            learnInfo.m_nSelectRuneIndex = slotInfo.m_nSelectRuneIndex;
            learnInfo.m_listLearnRuneIndex.Add(slotInfo.m_nSelectRuneIndex);
            learnSkill.SetInfo(learnInfo);
            UnitySingleton<PlayerGameInfo>.Instance.m_listLearnSkill.Add(learnSkill);
        }
    }

    /// <summary>
    /// Six members map to 10200 through 10205 in the order checked. Any other value returns 0,
    /// which SetTestSkill treats as no skill.
    /// </summary>
    private int GetSkillIndex(TEST_Skill skillType)
    {
        if (skillType == TEST_Skill.Test_회전배기)
            return 10200;
        if (skillType == TEST_Skill.Test_고속이동공격)
            return 10201;
        if (skillType == TEST_Skill.Test_도약)
            return 10202;
        if (skillType == TEST_Skill.Test_분신)
            return 10203;
        if (skillType == TEST_Skill.Test_일격)
            return 10204;
        if (skillType == TEST_Skill.Test_권능)
            return 10205;
        return 0;
    }

    /// <summary>
    /// The same six members map to rune indexes 11100 through 11125 in steps of 5; any other value
    /// returns 0.
    /// </summary>
    private int GetRuneIndex(TEST_Skill skillType)
    {
        if (skillType == TEST_Skill.Test_회전배기)
            return 11100;
        if (skillType == TEST_Skill.Test_고속이동공격)
            return 11105;
        if (skillType == TEST_Skill.Test_도약)
            return 11110;
        if (skillType == TEST_Skill.Test_분신)
            return 11115;
        if (skillType == TEST_Skill.Test_일격)
            return 11120;
        if (skillType == TEST_Skill.Test_권능)
            return 11125;
        return 0;
    }
}
