/*
 * Lights the new marker whenever the quest manager reports achievement info.
 */
using UnityEngine;

public class UIMenuAchievement : UIBaseMenu
{
    protected override void CheckNewIcon()
    {
        SetActiveNewIcon(UnitySingleton<QuestManager>.Instance.IsAchievementInfo());
    }
}
