/*
 * Shop row of artifacts for sale. Init must run first: it stores the buy and refresh callbacks and
 * reads the refresh cost from the key-value table. SetInfo lays out one reused or newly created
 * UIArtifactBuyItem per offered artifact, hides leftover slots, and toggles the empty-list message
 * and the refresh button. RefreshInfo only rechecks affordability against a new token amount, and
 * a refresh click passes the cost back through the refresh callback.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data;

public class UIArtifactBuy : MonoBehaviour
{
    public Transform m_tran;

    public GameObject m_PrefabsArtifactBuy;

    public UILabel m_labelRefreshPrice;
    public UIButtonEffect m_btnEffect;
    public UILabel m_labelArtifactBuyInfo;

    /// <summary>
    /// Refresh cost, truncated to a whole number when read, so a table value of 12.7 is stored as
    /// 12.
    /// </summary>
    private double m_dRefreshCost;

    private NonStopEventListenerUIArtifactBuyItemParam OnArtifactBuyItemEvent;
    private NonStopEventListenerIntParam OnRefreshItemEvent;

    private List<UIArtifactBuyItem> m_listArtifactBuyItem = new List<UIArtifactBuyItem>();
    
    private void Awake()
    {
        m_tran = transform;

        RUITools.SetActive(m_labelArtifactBuyInfo, false);
    }

    public void Init(NonStopEventListenerUIArtifactBuyItemParam artifactBuyItemEvent, NonStopEventListenerIntParam refreshItemEvent)
    {
        OnArtifactBuyItemEvent = artifactBuyItemEvent;
        OnRefreshItemEvent = refreshItemEvent;

        m_dRefreshCost = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameArtifactRefreshCost").m_dValue;
        RUITools.SetLabelText(m_labelRefreshPrice, m_dRefreshCost.PositionalNumber());
    }

    public void SetInfo(List<CItemBaseInfo> listBuy, double dToken)
    {
        int showCount = 0;
        int nArtifactCount = listBuy.Count;
        for (int i = 0; i < nArtifactCount; i++)
        {
            if (listBuy.Count <= i)
                break;

            UIArtifactBuyItem artifactBuyItem = null;

            // Slots are pooled: a new item is instantiated only when the pool has no slot at index
            // i, and it is parented, reset and given the buy callback once, at creation.
            if (m_listArtifactBuyItem.Count <= i)
            {
                GameObject newArtifactBuyItem = GameObject.Instantiate(m_PrefabsArtifactBuy) as GameObject;
                artifactBuyItem = newArtifactBuyItem.GetComponent<UIArtifactBuyItem>();
                artifactBuyItem.transform.parent = m_tran;
                artifactBuyItem.transform.localPosition = Vector3.zero;
                artifactBuyItem.transform.localScale = Vector3.one;

                artifactBuyItem.Init(OnArtifactBuyItemEvent);

                m_listArtifactBuyItem.Add(artifactBuyItem);
            }
            else
            {
                artifactBuyItem = m_listArtifactBuyItem[i];
                RUITools.SetActive(artifactBuyItem, true);
            }

            // The x position is computed from the total count, the slot index and a step of 190,
            // so every call re-lays out all visible slots.
            float xPos = TelrariaFuntion.GetPosForCenterSort(nArtifactCount, i, 190.0f);

            artifactBuyItem.transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);

            artifactBuyItem.SetInfo(listBuy[i], dToken);
            showCount++;
        }

        // Slots beyond this call's count stay in the pool but are hidden; e.g. 4 pooled slots and
        // 2 offers hide slots 2 and 3.
        for (int i = showCount; i < m_listArtifactBuyItem.Count; i++)
        {
            RUITools.SetActive(m_listArtifactBuyItem[i], false);
        }

        // The empty-offer message is shown only for an empty list, and the refresh button is
        // enabled only when at least one artifact is offered.
        RUITools.SetActive(m_labelArtifactBuyInfo, listBuy.Count == 0 ? true : false);
        RUITools.SetLabelText(m_labelArtifactBuyInfo, NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_Purchase_Empty"));
        m_btnEffect.SetEnable(listBuy.Count > 0 ? true : false);

    }

    public void OnClickRefreshArtifactBuyProductList()
    {
        // A disabled refresh button, as after an empty offer list, ignores the click.
        if (!m_btnEffect.IsEnable())
            return;

        if (OnRefreshItemEvent != null)
            OnRefreshItemEvent((int)m_dRefreshCost);
    }

    public void RefreshInfo(double dToken)
    {
        int cntBuyItem = m_listArtifactBuyItem.Count;
        // Runs over every pooled slot, hidden ones included.
        for (int i = 0; i < cntBuyItem; i++)
            m_listArtifactBuyItem[i].UpdateEnable(dToken);
    }
}
