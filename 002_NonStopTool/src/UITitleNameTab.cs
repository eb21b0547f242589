/*
 * A tab that holds the title filter for the list; it stays TNST_ALL until SetInfo changes it.
 */
using UnityEngine;

public class UITitleNameTab : UITabEx
{
    TitleNameStateType m_eTitleNameSortType = TitleNameStateType.TNST_ALL;

    public void SetInfo(TitleNameStateType eType)
    {
        m_eTitleNameSortType = eType;
    }

    public TitleNameStateType GetSortType()
    {
        return m_eTitleNameSortType;
    }
}
