/*
 * Runs a boss-only variant of the adventure mode. Play starts straight into the boss battle, no
 * regular monsters spawn, and the rebirth menu is locked. The player's unit gets its enchant from
 * the boss dungeon data in PlayerGameInfo. On boss clear, a reward box opens, and its callback
 * updates the reward UI and then clears the stage.
 */
using System.Collections.Generic;

public class BossDungeonMode : AdventureMode
{
	public BossDungeonMode( GamePlayManager ownerManager ) : base( ownerManager )
	{

	}

	public override GAME_MODE_TYPE GetGameModeType()
	{
		return GAME_MODE_TYPE.GMT_BOSS_DUNGEON;
	}

	public override void StartGamePlay()
	{
		base.StartGamePlay();
		StartBossBattle();

	}

	protected override void CreateData()
	{
		base.CreateData();
		m_UIAdventureMode.OnLockMenu( MENU_INGAME_TYPE.MIT_Rebirth, true );
	}

	protected override void CreatePlayer()
	{
		base.CreatePlayer();
		PlayerUnitInfo playerInfo = (PlayerUnitInfo)m_Player.GetUnitInfo();
		playerInfo.SetEnchant( UnitySingleton<PlayerGameInfo>.Instance.GetUnitEnchantForBossDungeon() );
	}

	/// <summary>
	/// Left empty, so spawn group indices produce no monsters in this mode.
	/// </summary>
	protected override void SpawnMonster( int nSpawnGroupIndex )
	{
		
	}

	protected override StageLevelInfo SetNextStage()
	{
		return base.SetNextStage();
	}

	protected override void BossClearReward()
	{
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( 1, 0, nonstopCommon.CommDefine.QuestType.QT_StageClear );

		// rewardBox
		List<CItemBaseInfo> listRewardInfo = new List<CItemBaseInfo>();
		RewardManager.CalBossClearReward( ref listRewardInfo, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() );
		// An empty reward list opens no box, so SaveBossRewardItemInfo and the stage clear it
		// triggers are not reached on this path.
		if( listRewardInfo.Count > 0 )
		{
			UnitySingleton<PlayerGameInfo>.Instance.SetUnconfirmedRewardInfo( listRewardInfo );

			UIRewardBox rewardBox = (UIRewardBox)PopUpManager.Instance.OpenPopUpUI( UI_ID.UI_REWARD_BOX, false );
			rewardBox.Init( m_UIAdventureMode.OnRewardBoxOpen, SaveBossRewardItemInfo );
			rewardBox.SetInfo( UnitySingleton<PlayerGameInfo>.Instance.GetUnconfirmedRewardInfo() );
			rewardBox.ShowClearEffect();
		}
	}

	protected virtual void OnBossRewardCheckDone()
	{
		StageClear();
		m_fStageRewardWaitTime = 0.5f;
	}

	protected virtual void SaveBossRewardItemInfo( List<CItemBaseInfo> listReward )
	{
		m_UIAdventureMode.UpdateUnconfirmedReward();
		OnBossRewardCheckDone();
	}
}
