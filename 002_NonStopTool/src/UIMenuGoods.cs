/*
 * Displays the goods widgets. SetInfo instantiates three widgets from a prefab into the first
 * three slot transforms, initialises each from a Goods table row and keeps them in a list.
 * SetGoods and GetGoodsPosition search that list by goods type. A click invokes the shop-open
 * listener set by SetEvent or in the inspector.
 */
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UIMenuGoods : MonoBehaviour {
    public Transform[] m_tranGoods;
    public UILevel m_UILevel;

    public GameObject m_objGoodsPrefabs;

    [SerializeField]
    private NonStopEventListener OnOpenShopEvent;
    private List<UIGoods> m_listGoods = new List<UIGoods>();

    public void SetEvent(NonStopEventListener openShopEvent)
    {
        OnOpenShopEvent = openShopEvent;
    }

    public void SetInfo()
    {
        // Slot 2 is the only one created with bMeasureString true, and each call appends three new
        // widgets to the list.
        CreateGoods(1003, 0, false);
        CreateGoods(1002, 1, false);
        CreateGoods(1001, 2, true);
    }

    void CreateGoods(int nGoodsIndex, int nIndex, bool bMeasureString = true)
    {
        GameObject objTarget = (GameObject)Instantiate(m_objGoodsPrefabs);
        objTarget.transform.parent = m_tranGoods[nIndex] ;
        objTarget.transform.localPosition = Vector3.zero;
        objTarget.transform.localScale = Vector3.one;

        rtDataGoods goodsData = (rtDataGoods)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Goods, nGoodsIndex);

        UIGoods uiGoods = objTarget.GetComponent<UIGoods>();
        uiGoods.Init(goodsData, bMeasureString);
        m_listGoods.Add(uiGoods);
    }

    /// <summary>
    /// Only the first widget of the type is updated; a type with no widget changes nothing.
    /// </summary>
    public void SetGoods(nonstopCommon.CommDefine.GOODS_TYPE goodsType, double dValue)
    {
        int nCount = m_listGoods.Count;
        for (int i = 0; i < nCount; i++)
        {
            if(m_listGoods[i].GetGoodsType() == goodsType)
            {
                m_listGoods[i].SetValue(dValue);
                return;
            }
		}
    }

	public Vector3 GetGoodsPosition(nonstopCommon.CommDefine.GOODS_TYPE goodsType)
    {
        int nCount = m_listGoods.Count;
        for (int i = 0; i < nCount; i++)
        {
            if(m_listGoods[i].GetGoodsType() == goodsType)
            {
				return m_listGoods[i].GetPos();
            }
		}
        // Vector3.zero is returned when no widget has that type.
        return Vector3.zero;
    }

    /// <summary>
    /// Passes the values straight to the level widget.
    /// </summary>
    public void SetLevelInfo(int nLevel, float fEXPRate, bool bMax)
    {
        m_UILevel.SetInfo(nLevel, fEXPRate, bMax);
    }

    public void OnClickOpenShop()
    {
        if (OnOpenShopEvent != null)
        {
            OnOpenShopEvent.Invoke();
        }
    }
}
