/*
 * Base for map tool windows: Init stores the MapToolUIManager that derived windows call back into.
 */
using UnityEngine;

namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 맵툴 Ui 관리자 클래스

public class MapToolUIBase : UIBase
{
    protected MapToolUIManager m_UIManager;

    public virtual void Init(MapToolUIManager ui)
    {
        m_UIManager = ui;
    }


}

}//NonStopTool
