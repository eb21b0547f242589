/// <summary>
/// An achievement list that keeps all UIQuestList behavior and adds nothing.
/// </summary>
public class UIAchievementList : UIQuestList
{
}
