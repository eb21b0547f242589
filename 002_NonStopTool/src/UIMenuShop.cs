/*
 * The new icon follows ShopManager's report of newly opened shop items.
 */
using nonstopCommon.Data.Engine;

public class UIMenuShop : UIBaseMenu
{
	protected override void CheckNewIcon()
	{
		SetActiveNewIcon(UnitySingleton<ShopManager>.Instance.IsNewOpenShopItem());
	}
}
