/*
 * One reward slot that hands an item data row to its UIItem.
 */
using nonstopCommon.Data;

public class UILevelupRewardInfoItem : UIListItemBase
{
	public UIItem m_UIItem;

	public void SetInfo(rtDataItem itemData)
	{
		this.m_UIItem.SetData(itemData);
	}
}
