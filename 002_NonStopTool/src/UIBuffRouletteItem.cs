/*
 * Draws one roulette slot for a buff item's linked buffs. Each buff goes into the next UIBuff slot
 * at panel depth 201, stacked downward 53 units apart, or at y -75 when it is alone. Unused slots
 * are hidden. The count label is rewritten for each buff, so it ends with the last buff's time
 * plus the localized seconds suffix.
 */
using UnityEngine;

public class UIBuffRouletteItem : MonoBehaviour
{
	public UIBuff[]		m_UIBuffItems;

	public UILabel		m_labelItemCount;

	public void SetInfo(nonstopCommon.Data.rtDataBuffItem buffItem)
	{
		int _nGap = -53;
		
		int _BuffItemCount = buffItem.linkBuff.GetCount();
		int _index = 0;
		for ( _index = 0; _index < _BuffItemCount ; ++_index)
		{
            nonstopCommon.Data.rtDataBuff data = (nonstopCommon.Data.rtDataBuff)buffItem.linkBuff.GetLinkData(_index);
            m_UIBuffItems[_index].SetData(data);

            m_UIBuffItems[_index].SetPanelDepth(201);

			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.Append(data.m_buffTime);
			GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_Second_Simple"));
			RUITools.SetLabelText(m_labelItemCount , GlobalFuntion.strLocal);

			Vector3 pos = new Vector3();
			if(_BuffItemCount>1)
			{
				// With two buffs, index 0 sits at -53 + 4 = -49 and index 1 at -106.
				pos.y += _nGap*(_index + 1) + (_index == 0 ? 4 : 0);
			}
			else
			{
				pos.y -=75;
			}
			m_UIBuffItems[_index].transform.localPosition = pos;
		}

		// Starts from the first slot left unused by the loop above.
		for(int i = _index; i<m_UIBuffItems.Length; i++)
		{
			RUITools.SetActive(m_UIBuffItems[i] , false);
		}
	}
}
