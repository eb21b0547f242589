/*
 * Lists level files by name and lets the user filter them, open one, save the selected one or
 * create a new level from a chosen map. Selected names are resolved back to file records by exact
 * match in GetFileInfo and handed to MapToolUIManager. The new-level sub-window's OK and Cancel
 * buttons are bound to this object's methods in Init.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 스테이지 레벨 파일 목록 UI Class

public class MapToolUILevelList : MapToolUIListBase
{  
    // Child
    public UIInput              m_inputSearch;
    public MapToolUINewLevel    m_NewLevel;
    //-----------------------------------------------

    private List<stFileItem>    m_listLevelFileName;   
    
    public override void Init(MapToolUIManager ui)
    {
        base.Init(ui);

        // The handlers are named by string, so renaming OnNewLevelOK or OnNewLevelCancle breaks
        // the binding without a compile error.
        m_NewLevel.m_btnOK.onClick.Add(new EventDelegate(this, "OnNewLevelOK"));
        m_NewLevel.m_btnCancle.onClick.Add(new EventDelegate(this, "OnNewLevelCancle"));

        // The sub-window stays hidden until OpenNewLevel opens it.
        RUITools.SetActive(m_NewLevel, false);
    }

    //----------------------------------------------------------------
    //  사용자 메서드
    //-----------------------------------------
    public void SetMapList(List<stFileItem> listLevelFileName, List<stFileItem> listMapFileName)
    {
        // The full name list is kept so SearchLevelName and GetFileInfo can work from it later.
        m_listLevelFileName = listLevelFileName;
        m_NewLevel.SetMapList(listMapFileName);

        float fItemXGap     = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap     = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount    = 0;                                   // 생성할때 쓰기 위한 카운터

        foreach (stFileItem fileName in m_listLevelFileName)
        {
            CreateItem(fileName.strFileName, ref nCreateCount, ref fItemXGap, ref fItemYGap);
        }
    }
    //------------------------------------------
    //  부모 메서드 오버라이드
    //-----------------------------------------
    public override void SelectItem()
    {
        ShowListBox(false);

        // A null item means nothing is selected, and no map is opened.
        UIListItemBase item = GetItem(m_nSelectItemIndex);
        if (item != null)
        {
            // The label text is the file name, which GetFileInfo turns back into the full file
            // record.
            m_UIManager.OpenMap(GetFileInfo(item.m_NameLabel.text) );
        }
    }

    //-----------------------------------------

    public void SetLevelInfo(StageLevelInfo levelInfo)
    {
        // nIndex counts position in m_listItem so m_nSelectItemIndex ends up pointing at the
        // highlighted item; names must match exactly.
        int nIndex = 0;
        foreach (UIListItemBase item in m_listItem)
        {
            if (item.m_NameLabel.text == levelInfo.m_strLevelInfoName)
            {
                item.SelectItem();
                m_SelectItemLabel.SetLabelText(item.m_NameLabel.text);
                m_nSelectItemIndex = nIndex;
            }
            else
            {
                item.NonSelectItem();
            }
            ++nIndex;
        }        
    }   

    //-----------------------------------------
    //  현재 리스트에서 찾기
    public void SearchLevel()
    {
        SearchLevelName(m_inputSearch.value);
    }

    private void SearchLevelName(string strName)
    {
        AllDelItem();

        // Case-insensitive substring match: query "Boss" matches "stage_boss_01". An empty query
        // matches every file, because IndexOf with an empty string returns 0.
        strName = strName.ToLower();
        
        float fItemXGap     = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap     = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount    = 0;                                   // 생성할때 쓰기 위한 카운터

        foreach (stFileItem fileName in m_listLevelFileName)
        {
            string tolower  = fileName.strFileName.ToLower();
            int nIndex      = tolower.IndexOf(strName);
            if (nIndex >= 0)
            {
                CreateItem(fileName.strFileName, ref nCreateCount, ref fItemXGap, ref fItemYGap);
            }
        }       
       
        // The box is opened so the filtered results are visible right away.
        ShowListBox(true);
    }

    //-----------------------------------------
    //  새로운 맵 생성
    public void OpenNewLevel()
    {
        m_NewLevel.OpenWindow();
    }

    //-----------------------------------------
    //  맵 저장
    public void OnSaveLevel()
    {
        // Saves under the file record of the selected item, then confirms with a message box
        // naming it.
        UIListItemBase item = GetItem(m_nSelectItemIndex);
        if (item != null)
        {
            m_UIManager.SaveLevelInfo(GetFileInfo(item.m_NameLabel.text));
            m_UIManager.OpenMessageBox(item.m_NameLabel.text + " 저장 하였습니다.");
        }
    }

    //-----------------------------------------
    //  신규 레벨 생성

    public void OnNewLevelOK()
    {
        m_NewLevel.CloseWindow();
        stFileItem info;
        info.strFilePath = ToolDefine.LEVEL_INFO_DIRECTORY;
        info.strFileName = m_NewLevel.m_inputNewLevel.value;
        // Only the map's base name is passed on: "Forest.unity" becomes "Forest".
        string strMapNamekWithoutExtention = System.IO.Path.GetFileNameWithoutExtension(m_NewLevel.m_inputSelectMap.value);
        m_UIManager.NewLevel(m_NewLevel.m_inputNewLevel.value, strMapNamekWithoutExtention);
    }

    public void OnNewLevelCancle()
    {
        m_NewLevel.CloseWindow();
    }
    //-----------------------------------------
    public stFileItem GetFileInfo(string strName)
    {
        // Returns the first record with an exact name match; if none matches, a record whose name
        // and path are both empty.
        foreach (stFileItem item in m_listLevelFileName)
        {
            if (item.strFileName == strName)
                return item;
        }
        stFileItem info;
        info.strFileName = string.Empty;
        info.strFilePath = string.Empty;
        return info;
    }

}

}//NonStopTool
