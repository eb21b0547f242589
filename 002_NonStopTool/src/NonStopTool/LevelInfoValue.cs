/*
 * Serializable bundle of three labels, assigned in the inspector, showing a level's map name and
 * its two music names.
 */
using UnityEngine;

namespace NonStopTool
{
    [System.Serializable]
    public class LevelInfoValue
    {
        public UILabel              m_labelMapName = null;                  // 맵 이름
        public UILabel              m_labelMainBGM = null;                  // 메인 배경음
        public UILabel              m_labelBossBGM = null;                  // 보스 배경음        
    }
}
