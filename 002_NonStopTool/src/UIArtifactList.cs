/*
 * Scrolling list of owned artifacts that draws only a window of m_nShowFullCount rows. SetInfo
 * stores the artifact list, fills rows from index 0, sizes the scroll bounds to the full count and
 * resets the scroll view. While dragging, UpdateDragList refills the same rows from a new start
 * index. Init must run before SetInfo, as it caches the scroll view cast.
 */
using System.Collections.Generic;
using nonstopCommon.Data;

public class UIArtifactList : UIListBase
{
    private List<ArtifactItemInfo> m_listArtifact;

    private UIScrollViewOptimize m_ScrollViewOptimize;

    public override void Init()
    {
        base.Init();

        m_ScrollViewOptimize = (UIScrollViewOptimize)m_ScrollView;
    }

    public void SetInfo(List<ArtifactItemInfo> listArtifact)
    {
        m_listArtifact = listArtifact;

        CreateArtifactItem(0, 0.0f, 0.0f);
        SetScrollViewBounds(m_ScrollViewOptimize, m_listArtifact.Count);
        InitScrollView();
    }

    protected override void UpdateDragList(int nStartIndex)
    {
        // The first row is placed one item height per skipped entry below the top; start 4 with
        // item height 100 places it at y -400.
        CreateArtifactItem(nStartIndex, 0.0f, nStartIndex * m_nItemHeight * -1);
    }
    
    private void CreateArtifactItem(int nStartIndex, float fPosGab_X, float fPosGab_Y)
    {
        int showIndex = 0;
        int nArtifactCount = m_listArtifact.Count;

        for (int i = 0; i < m_nShowFullCount; i++)
        {
            int index = nStartIndex + i;
            if (index >= nArtifactCount)
                break;

            // Rows are reused by slot number; the reuse branch advances showIndex itself, while
            // the creation branch passes it to CreateItem by ref.
            UIArtifactItem powerItem = (UIArtifactItem)GetItem(showIndex);
            if (powerItem == null)
            {
                powerItem = (UIArtifactItem)CreateItem(showIndex.ToString(), ref showIndex, ref fPosGab_X, ref fPosGab_Y);
            }
            else
            {
                RUITools.SetActive(powerItem, true);
                RePosition(powerItem, ref fPosGab_X, ref fPosGab_Y);

                showIndex++;
            }

            powerItem.SetInfo(m_listArtifact[index]);
        }

        // Unused slots are hidden; e.g. three artifacts in a window of ten hide slots 3 to 9.
        for (int i = showIndex; i < m_nShowFullCount; i++)
        {
            UIListItemBase item = GetItem(i);
            RUITools.SetActive(item, false);
        }
    }

    public void ShowUpgradeArtifactEffect(rtDataArtifact artifactData)
    {
        // Every row is asked, and each one decides whether it matches.
        int nItemCount = m_listItem.Count;

        for (int i = 0; i < nItemCount; i++)
        {
            UIArtifactItem item = (UIArtifactItem)m_listItem[i];
            item.ShowUpgradeArtifactEffect(artifactData);
        }
    }
}
