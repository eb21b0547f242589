/*
 * Shows one goods entry. Init must run first: it caches the transform that GetPos reads, stores
 * the goods type, sets the icon and prepares the count animation, which SetValue then drives
 * toward a target amount.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon;

public class UIGoods : MonoBehaviour
{
    private Transform               m_tran;
    private CommDefine.GOODS_TYPE   m_eGoodsType;

    public UISprite m_spriteGoods;
    public UICountAnimation     m_GoodsCount;

    public void Init(rtDataGoods goodsData, bool bMeasureString)
    {
        m_tran = transform;
        m_eGoodsType = goodsData.m_GoodsType;
        RUITools.SetSprite(m_spriteGoods, goodsData.m_strIconName);
        m_GoodsCount.Init(bMeasureString);
    }

    public void SetValue(double dValue)
    {
        m_GoodsCount.SetMaxCount(dValue);
    }

    public CommDefine.GOODS_TYPE GetGoodsType()
    {
        return m_eGoodsType;
    }

    public Vector3 GetPos()
    {
        return m_tran.position;
    }
}
