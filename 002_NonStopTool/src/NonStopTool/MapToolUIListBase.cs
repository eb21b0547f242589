/*
 * Adds a MapToolUIManager reference to the shared list base; Init runs the base setup before
 * storing it.
 */
using UnityEngine;


namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 공용 리스트 Class

public class MapToolUIListBase : ToolUIListBase
{   
    protected MapToolUIManager m_UIManager;

    public virtual void Init(MapToolUIManager ui)
    {
        base.Init();

        m_UIManager = ui;
    }
}

}//NonStopTool
