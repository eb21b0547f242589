/*
 * Holds the tool's currently loaded character prefab, its unit and its name in static fields
 * shared by all callers. Also defines a plain pair of animation name and time.
 */
using UnityEngine;

namespace NonStopTool
{
    // 유니티코드

    // Static
    static public class CharacterPrefabInfo
    {
        static public GameObject      m_Character = null;
        static public CharacterToolUnit   m_CharacterToolUnit = null;
        static public string          m_strCharacterName = string.Empty;
    }
    
    public class AnimationTimeForTool
    {
        public string strAniName = string.Empty;
        public float fAniTime = 0.0f;
    }
}
