/*
 * Fills one achievement row with the base quest fields, a current/maximum count and an icon, and
 * hides the row once its reward is taken.
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIAchievementListItem : UIQuestListItem
{
	public UILabel m_labelAchievementTargetCount;

	public override void SetInfo(QuestInfo questInfo)
	{
		base.SetInfo(questInfo);
		// strLocal is a shared builder, so it is cleared first; the label reads the formatted
		// current count, " / ", then the formatted maximum.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(this.m_QuestInfo.GetAchievementCurCount()));
		GlobalFuntion.strLocal.Append(" / ");
		GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(this.m_QuestInfo.GetAchievementMaxCount()));
		RUITools.SetLabelText(this.m_labelAchievementTargetCount, GlobalFuntion.strLocal);
		if (this.m_QuestInfo.IsGetedReward())
		{
			RUITools.SetActive(this, false);
		}
		// The icon is looked up by the quest's achievement list index and is left unchanged when
		// no row is found.
		rtDataAchievementList rtDataAchievementList = (rtDataAchievementList)NonStopDataManager.GetMethod().GetData((rtDataEnum.TABLE)108, this.m_QuestInfo.GetAchievementListIndex());
		if (rtDataAchievementList != null)
		{
			RUITools.SetSprite(this.m_spriteQuestIcon, rtDataAchievementList.m_IconName, false);
		}
	}
}
