/*
 * Fixed folder paths for tool and game data: character and level info sources, their binary
 * outputs, map scenes and background music.
 */
using UnityEngine;

namespace NonStopTool
{
    public static class ToolDefine
    {
        // 툴 정보 경로
        public static string CHARACTER_INFO_DIRECTORY
        {
            get
            {
                // Paths beginning with a slash need a base folder in front of them; the two
                // beginning with Assets/ are relative to the Unity project root.
                return "/_Tool/ToolResource/Info/Character/";
            }
        }

        public static string CHARACTER_INFO_BINARY_DIRECTORY
        {
            get
            {
                return "/_NonStop/Resources/Info/Character/";
            }
        }

        // 레벨 정보 경로
        public static string LEVEL_INFO_DIRECTORY
        {
            get
            {
                // Unlike the other paths this one has no trailing slash, so callers must add a
                // separator before a file name.
                return "/_Tool/ToolResource/Info/LevelDesign";
            }
        }

        // 맵 프리팹 경로
        public static string MAP_INFO_DIRECTORY
        {
            get
            {
                return "Assets/_NonStop/Scene/Map";
            }
        }

        // 맵 바이너리 경로
        public static string MAP_INFO_BINARY_DIRECTORY
        {
            get
            {
                return "/_NonStop/Resources/Info/LevelDesign/";
            }
        }

        // 사운드 경로
        public static string SOUND_BGM_DIRECTORY
        {
            get
            {
                return "Assets/_NonStop/Resources/Sound/01_BGM/";
            }
        }
    }
}
