/*
 * Lists the distinct buffs that the BuffRoulette table can give. SetBuffData walks each row's buff
 * item and its linked buffs. It keeps a buff only if no kept buff shares its Index or its buff
 * type, so the first buff of each type wins. SetInfo builds this cache on its first call, while it
 * is empty, and then fills list items in order, reusing existing ones.
 */
using System.Collections.Generic;

public class UIBuffRouletteBuffList : UIListBase
{
	List<nonstopCommon.Data.rtDataBuff> m_listBuffData = new List<nonstopCommon.Data.rtDataBuff>();

	private void SetBuffData()
	{
		var _BuffRouletteTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.BuffRoulette);
		
		foreach (var rouletteData in _BuffRouletteTable)
		{
			nonstopCommon.Data.rtDataBuffRoulette _BuffRouletteData = (nonstopCommon.Data.rtDataBuffRoulette)rouletteData.Value;

			nonstopCommon.Data.rtDataBuffItem BuffItem = _BuffRouletteData.linkRouletteBuffItem.GetData();

			for(int n = 0; n<BuffItem.linkBuff.GetCount(); n++)
			{
				bool isExist = false;
				nonstopCommon.Data.rtDataBuff Buff = (nonstopCommon.Data.rtDataBuff)BuffItem.linkBuff.GetLinkData(n);

				for(int i=m_listBuffData.Count, j =0 ; j<i; ++j)
				{
					// Matching on buff type alone is enough to drop a buff, even with a different
					// Index.
					if(m_listBuffData[j].Index == Buff.Index || m_listBuffData[j].m_buffType == Buff.m_buffType)
					{
						isExist = true;
						break;
					}
				}

				if(!isExist)
					m_listBuffData.Add(Buff);
			}
		}
	}

	public void SetInfo()
	{
		// The cache is filled only while empty, so later calls reuse it without reading the table
		// again.
		if(m_listBuffData.Count == 0)
		{
			SetBuffData();
		}

		float scrollBarPosX = 0f;
		float scrollBarPosY = 0f;
		int nIndex = 0;
		
		for(int i = m_listBuffData.Count, j = 0; j <i; ++j)
		{
			UIBuffRouletteBuffListItem buffItem = null;
			buffItem = (UIBuffRouletteBuffListItem)GetItem(nIndex);
			if(buffItem == null)
			{
				buffItem = (UIBuffRouletteBuffListItem)CreateItem(nIndex.ToString(), 
					                                              ref nIndex, 
					                                              ref scrollBarPosX, 
					                                              ref scrollBarPosY);
			}
			else
			{
				nIndex++;
			}
			
			//Buff Item 세팅
			buffItem.SetInfo(m_listBuffData[j]);
		}


	}
}
