/*
 * Shows the new marker each frame while the player has a new gift item.
 */
using UnityEngine;

public class UIMenuGift : UIBaseMenu
{
    protected override void CheckNewIcon()
    {
        SetActiveNewIcon(UnitySingleton<PlayerGameInfo>.Instance.IsNewGiftItem());
    }
}
