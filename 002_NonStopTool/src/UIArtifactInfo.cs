/*
 * Artifact panel joining the shop row and the owned-artifact list. Awake localizes two labels and
 * prepares the list, and Init forwards the buy and refresh callbacks to the shop. SetInfo must
 * come before either RefreshInfo, because both read tokens and owned artifacts from the stored
 * player game info.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data;

public class UIArtifactInfo : MonoBehaviour
{
    PlayerGameInfo m_getPlayerGameInfo;

    public UIArtifactBuy m_ArtifactBuy;
    public UIArtifactList m_ArtifactList;

    public UILabel[] m_labelLocalize;
    
    protected void Awake()
    {
        SetLocalize();

        m_ArtifactList.Init();
    }

    public void Init(NonStopEventListenerUIArtifactBuyItemParam artifactBuyItemEvent, NonStopEventListenerIntParam refreshItemEvent)
    {
		m_ArtifactBuy.Init(artifactBuyItemEvent, refreshItemEvent);
    }

    protected void SetLocalize()
    {
        // Expects at least two labels: index 0 gets the refresh key and index 1 the artifact-name
        // key.
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Refresh");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_Name");
    }

    public void OnLanguageChange()
    {
        SetLocalize();
    }

    public void SetInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, List<CItemBaseInfo> listBuy)
    {
        m_getPlayerGameInfo = gameInfo;

        RefreshInfo(listBuy);
    }

    /// <summary>
    /// Rebuilds the shop slots from a new offer list, then redraws the owned list.
    /// </summary>
    public void RefreshInfo(List<CItemBaseInfo> listBuy)
    {
        m_ArtifactBuy.SetInfo(listBuy, m_getPlayerGameInfo.GetToken());
        m_ArtifactList.SetInfo(m_getPlayerGameInfo.m_listArtifact);
    }

    /// <summary>
    /// Keeps the current offers and only rechecks affordability, then redraws the owned list.
    /// </summary>
    public void RefreshInfo()
    {
        m_ArtifactBuy.RefreshInfo(m_getPlayerGameInfo.GetToken());
        m_ArtifactList.SetInfo(m_getPlayerGameInfo.m_listArtifact);
    }

    public void ShowUpgradeArtifactEffect(rtDataArtifact artifactData)
    {
        m_ArtifactList.ShowUpgradeArtifactEffect(artifactData);
    }
}
