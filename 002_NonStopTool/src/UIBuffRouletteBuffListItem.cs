/// <summary>
/// A row of the buff list that shows a buff through UIBuff and its localized name.
/// </summary>
public class UIBuffRouletteBuffListItem : UIListItemBase
{
	public UILabel m_labelBuffDescription;

	public UIBuff m_UIBuff;

	public void SetInfo(nonstopCommon.Data.rtDataBuff buffData)
	{
		m_UIBuff.SetData(buffData);

		RUITools.SetLabelText(m_labelBuffDescription , NonStopDataManager.ToLocalize(buffData.m_strName));

	}
}
