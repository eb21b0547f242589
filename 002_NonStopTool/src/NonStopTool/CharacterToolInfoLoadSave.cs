using UnityEngine;

namespace NonStopTool
{
    /// <summary>
    /// Builds the tool's model-info path under the project's Assets folder.
    /// </summary>
    public class CharacterToolInfoLoadSave
    {
		public static string GetModelInfoPathForTool()
		{
			string curDirectory = System.Environment.CurrentDirectory + "/Assets";
			return curDirectory + ToolDefine.CHARACTER_INFO_DIRECTORY;
		}

        /// <summary>
        /// Clears the animation info, then saves it back through SaveInfo with the animator.
        /// </summary>
        public static void LoadInfo(string strModelName, CharacterInfoForTool clientCharacter, Animator aniCharacter)
        {
            clientCharacter.ClearAniInfo();
            SaveInfo(strModelName, clientCharacter, aniCharacter);
        }

        public static void SaveInfo(string strModelName, CharacterInfoForTool clientCharacter, Animator aniCharacter)
        {
        }
    }
}
