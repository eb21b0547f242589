using UnityEngine;

namespace NonStopTool
{
    /// <summary>
    /// Keeps a model's info as (model)_ModelInfo.bytes in two copies of one format (file header
    /// plus EncodeDecode): the tool's plain copy and the game's encrypted Info/Character copy.
    /// </summary>
    public class CharacterToolInfoLoadSave
    {
		public static string GetModelInfoPathForTool()
		{
			string curDirectory = System.Environment.CurrentDirectory + "/Assets";
			return curDirectory + ToolDefine.CHARACTER_INFO_DIRECTORY;
		}

        /// <summary>
        /// Reads the tool's copy into the cleared info (a model with no file starts empty), then
        /// saves it back through SaveInfo.
        /// </summary>
        public static void LoadInfo(string strModelName, CharacterInfoForTool clientCharacter, Animator aniCharacter)
        {
            clientCharacter.ClearAniInfo();
            clientCharacter.Init(strModelName);
            clientCharacter.m_fMoveColRoundRate = 0.0f;
            SerializerLib.LoadToBinary(GetModelInfoPathForTool() + strModelName + "_ModelInfo.bytes", clientCharacter);
            SaveInfo(strModelName, clientCharacter, aniCharacter);
        }

        public static void SaveInfo(string strModelName, CharacterInfoForTool clientCharacter, Animator aniCharacter)
        {
            SerializerLib.SaveToBinary(GetModelInfoPathForTool() + strModelName + "_ModelInfo.bytes", clientCharacter);
            SerializerLib.SaveToBinary(System.Environment.CurrentDirectory + "/Assets" + ToolDefine.CHARACTER_INFO_BINARY_DIRECTORY + strModelName + "_ModelInfo.bytes", clientCharacter.GetInfoCopyForClient(), true);
        }
    }
}
