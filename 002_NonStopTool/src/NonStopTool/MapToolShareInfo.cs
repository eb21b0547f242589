using UnityEngine;

namespace NonStopTool
{
// 맵 씬과 레벨 이름 공유 정보
public class MapToolShareInfo : UnitySingleton<MapToolShareInfo>
{
    public string m_strMapSceneName = string.Empty;
    public string m_strLevelName    = string.Empty;
}

}//NonStopTool
