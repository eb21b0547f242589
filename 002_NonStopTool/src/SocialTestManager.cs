/*
 * Test scene built on the title flow that exercises social login, leaderboards, achievements and
 * cloud save, reporting through the log console. Start logs the player's saved state and builds a
 * PlayerUnitInfo from table data, which Update then uses to compute rest-bonus rewards. Button
 * handlers call SocialManager or PlayerGameInfo, and the cloud and achievement callbacks print
 * their results. After a successful restore, the cloud callback also reloads the player state. The
 * base class reaches ReadyGoogle once login and cloud data are done.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class SocialTestManager : TitleManager
{
	public GameObject	m_objGoogleSocial;

    public UILogConsole m_UILogConsole;
    public UILabel m_labelScore;

    /// <summary>
    /// Built once in Start; Unity runs Start before the first Update, so the rest-bonus calculation
    /// always has it.
    /// </summary>
    private PlayerUnitInfo m_PlayerUnitInfo;

    private int m_nScore = 0;
    private float fLevelRate = 0;

    public CRestBonusRewardInfo m_RestBonusRewardInfo = new CRestBonusRewardInfo();

    private int nRebirthCount = 1;

	protected override void Start()
	{
		base.Start();

        // Stays hidden until ReadyGoogle shows it according to the authentication result.
        RUITools.SetActive(m_objGoogleSocial, false);

        LogPlayerGameInfo();
        CreatePlayerInfo();
    }

    protected override void Update()
    {
        base.Update();

        // Checked every frame; each frame the flag reads true logs a new reward block computed
        // from m_PlayerUnitInfo.
        if (UnitySingleton<PlayerGameInfo>.Instance.GetRestBonusReward() == true)
        {
            m_UILogConsole.AddText("=== 휴식 보상 ===");
            int nKillCount = 0;
            double fRewardGold = 0.0d;
            string strTimeString = string.Empty;
            UnitySingleton<PlayerGameInfo>.Instance.CalRestBonusReward(m_PlayerUnitInfo, ref nKillCount, ref fRewardGold, ref strTimeString);
            
            m_UILogConsole.AddText("처치수 : " + nKillCount);
            m_UILogConsole.AddText("보상 골드 : " + fRewardGold);
        }
    }

    private void CreatePlayerInfo()
    {
        // Reads the player's table row by the saved player index and loads its model by prefab
        // name. It then layers skills, enchants, equipment and artifacts from the saved player
        // state onto the new PlayerUnitInfo.
        rtDataPlayer table_Player = (rtDataPlayer)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Player, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerIndex());
        CharacterModelInfoManager modelManager = new CharacterModelInfoManager();
        CharacterModelInfo modelInfo = modelManager.GetClientCharacter(table_Player.m_strPrefab);

        m_PlayerUnitInfo = new PlayerUnitInfo();
        m_PlayerUnitInfo.SetModelInfo(modelInfo);
        m_PlayerUnitInfo.SetInfo(table_Player);
        m_PlayerUnitInfo.SetActiveSkillInfo(UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo());
        m_PlayerUnitInfo.SetEnchant(UnitySingleton<PlayerGameInfo>.Instance.m_listUnitEnchant);
        m_PlayerUnitInfo.SetEquipItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicEquipedItemInfo);
        m_PlayerUnitInfo.SetArtifactItem(UnitySingleton<PlayerGameInfo>.Instance.m_listArtifact);
    }

    protected override void ReadyGoogle()
	{
		// The social object appears only when authentication succeeded; the local user's id and
		// name are logged either way.
		RUITools.SetActive(m_objGoogleSocial, UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated());

		m_UILogConsole.AddText("ID : " + Social.localUser.id);
		m_UILogConsole.AddText("User Name : " + Social.localUser.userName);

        RUITools.SetLabelText(m_labelScore, 0);
        OnClickLeaderBoard();
	}


	private void LogPlayerGameInfo()
	{
		m_UILogConsole.AddText("PlayerKey : " + UnitySingleton<PlayerGameInfo>.Instance.GetPlayerKey());
		m_UILogConsole.AddText("Player Unit Index : " + UnitySingleton<PlayerGameInfo>.Instance.GetPlayerIndex());
		m_UILogConsole.AddText("Player Level : " + UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel());
        m_UILogConsole.AddText("Gold : " + UnitySingleton<PlayerGameInfo>.Instance.GetGold());
        m_UILogConsole.AddText("Gem : " + UnitySingleton<PlayerGameInfo>.Instance.GetGem());
        m_UILogConsole.AddText("Token : " + UnitySingleton<PlayerGameInfo>.Instance.GetToken());
        m_UILogConsole.AddText("Medal : " + UnitySingleton<PlayerGameInfo>.Instance.GetMedal());
        m_UILogConsole.AddText("Potion Item : " + UnitySingleton<PlayerGameInfo>.Instance.GetPotionItem().GetItemCount());
        m_UILogConsole.AddText("Holy Bullet Item : " + UnitySingleton<PlayerGameInfo>.Instance.GetHolyBulletItem().GetItemCount());

        // Prints the stored rest-bonus state: last play time, stage level and whether it is
        // active.
        m_UILogConsole.AddText("휴식보상 시간 : " + UnitySingleton<PlayerGameInfo>.Instance.GetGameData().m_RestBonusRewardInfo.m_LastPlayDateTime);
        m_UILogConsole.AddText("휴식보상 레벨 : " + UnitySingleton<PlayerGameInfo>.Instance.GetGameData().m_RestBonusRewardInfo.m_nStageLevel);
        m_UILogConsole.AddText("휴식보상 Active : " + UnitySingleton<PlayerGameInfo>.Instance.GetGameData().m_RestBonusRewardInfo.m_bActive);


        // nMax is read once, so the count at loop start bounds the walk. Each line is the
        // localized name followed directly by the count, with no separator.
        for (int i = 0, nMax = UnitySingleton<PlayerGameInfo>.Instance.m_listItems.Count; i < nMax; ++i )
        {
            m_UILogConsole.AddText("Item : " + NonStopDataManager.ToLocalize(UnitySingleton<PlayerGameInfo>.Instance.m_listItems[i].GetItemName()) + UnitySingleton<PlayerGameInfo>.Instance.m_listItems[i].GetItemCount());
        }
	}

    private void callbackSaveLoadCloudData(stResultCloudData result)
    {
        m_UILogConsole.AddText("CloudDate State : " + (result.m_bRestore ? "Load" : "Save"));
        m_UILogConsole.AddText("Success : " + result.m_bSuccess);
        m_UILogConsole.AddText("Date Time : " + result.m_LastSaveDateTime);

        // Only a successful restore calls SaveData and reinitializes the player state, so the log
        // that follows shows the loaded data; a save or a failed load only logs.
        if (result.m_bRestore == true && result.m_bSuccess == true)
        {
            UnitySingleton<PlayerGameInfo>.Instance.SaveData();
            UnitySingleton<PlayerGameInfo>.Instance.Init(true);
        }

        LogPlayerGameInfo();
    }

    public void OnClickLogin()
    {
        UnitySingleton<SocialManager>.Instance.SocialLogin(null);
    }

	public void OnClickLeaderBoard()
	{
	}

    public void OnClickLeaderBoardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void OnClickLeaderBoardScoreUp()
    {
        // The score starts at zero and rises by one per click, so the first click sends 1.
        m_nScore++;
        RUITools.SetLabelText(m_labelScore, m_nScore);
        UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore(m_nScore);
    }

    public void OnClickAchievement()
    {
        UnitySingleton<SocialManager>.Instance.GetAchievement(new NonStopEventListenerstIAchievementParam(callbackAchievement));
    }

    private void callbackAchievement(IAchievement[] achieve)
    {
        // Logs one line per achievement: id, percent complete, completed flag and hidden flag.
        for(int i = 0; i < achieve.Length; ++i )
        {
            m_UILogConsole.AddText(achieve[i].id + " : " + achieve[i].percentCompleted + "% (" + achieve[i].completed + ") ..." + achieve[i].hidden );
        }
    }

    public void OnClickAchievementUI()
    {
        UnitySingleton<SocialManager>.Instance.ShowAchievementUI();
    }


    /// <summary>
    /// fLevelRate grows by 25 before the int cast, so successive clicks send 25, 50, 75, 100 and
    /// keep rising past 100.
    /// </summary>
    public void OnClickLevel()
    {
        // ※ 설정한 목표량에 비례하여 현재 업적 완성도가 자동으로 표시 됩니다.
        // 예를 들어, 만약 "Run 500 miles"를 달성하기 위해 3마일씩 8번에 나눠 뛸 경우, 
        // 각각 0.6%(3/500), 1.2%(6/500), 1.8(9/500), 2.4%(12/500), 3%, 3.6.%, 4.2%, 4.8% 로 업적 진척도가 보고됩니다.
        UnitySingleton<SocialManager>.Instance.SendAchievementCount("ACHIEVEMENT_ID_LEVEL", (int)(fLevelRate += 25));

        m_UILogConsole.AddText("Level " + fLevelRate );
    }

    public void OnClickRebirth()
    {
        // The counter starts at 1 and is raised before sending, so the first click reports 2.
        UnitySingleton<SocialManager>.Instance.SendAchievementCount("ACHIEVEMENT_ID_REBIRTH", nRebirthCount += 1);
        m_UILogConsole.AddText("OnClickRebirth " + nRebirthCount);
    }

    public void OnClickSave()
    {
        // Logs the item count through the static helper before the save request starts; the result
        // arrives in callbackSaveLoadCloudData.
        UILogConsole.SetText("Save Item Count = " + UnitySingleton<PlayerGameInfo>.Instance.GetGameData().m_listItem.Count);
        UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(false, UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), new NonStopEventListenerstResultCloudDataParam(callbackSaveLoadCloudData));
    }


    public void OnClickLoad()
    {
        // Same call as the save, but with the restore flag set; on success the callback reloads
        // the player state.
        UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(true, UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), new NonStopEventListenerstResultCloudDataParam(callbackSaveLoadCloudData));
    }

    
    public void OnClickChangeRandomData()
    {
        System.Collections.Generic.Dictionary<int, rtData>  dicItem = NonStopDataManager.GetMethod().GetTable(rtDataEnum.GROUP.Item);
        // Random.Range with ints excludes the upper bound, so nRandom is a position from 0 to
        // Count - 1. The loop walks the dictionary to that position because a dictionary has no
        // index access. On an empty table nRandom is 0 and no item is added.
        int nRandom = UnityEngine.Random.Range(0, dicItem.Count);
        int nCount = 0;

        foreach (System.Collections.Generic.KeyValuePair<int, rtData> block in dicItem)
        {
            if (nRandom == nCount)
            {
                rtDataItem Item = (rtDataItem)block.Value;

                UnitySingleton<PlayerGameInfo>.Instance.AddItem(Item, 1);
                break;
            }

            ++nCount;
        }

        // Also adds 0 to 99 gold and 0 to 49 gems, then logs the full state again.
        UnitySingleton<PlayerGameInfo>.Instance.AddGold(UnityEngine.Random.Range(0, 100));
        UnitySingleton<PlayerGameInfo>.Instance.AddGem(UnityEngine.Random.Range(0, 50));

        m_UILogConsole.AddText("====================================================== Change");
        LogPlayerGameInfo();
    }
}
