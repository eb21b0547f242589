/*
 * Edits the stage level data held by the LevelInfoManager singleton; the component keeps no state
 * of its own and reads the singleton on every call. The spawn setters and DelSpawnUnit look units
 * up by m_nIndex across all spawn groups. The remaining methods replace the whole level: with an
 * empty StageLevelInfo, with one deserialized from XML, or by writing it out as XML plus a binary
 * copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace NonStopTool
{
    public class LevelInfoToolManager : MonoBehaviour
    {
        public LevelInfoToolManager()
        {
        }

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Every unit with a matching m_nIndex is updated, in every group. Nothing changes if no
        /// unit matches.
        /// </summary>
        public void SetSpawnPosition(int nTUID, Vector3 vPos)
        {
            foreach (var spGroup in Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_listSpawnGroup)
            {
                foreach(var spUnit in spGroup.m_listSpawn)
                {
                    if (spUnit.m_nIndex== nTUID)
                    {
                        spUnit.m_vPos = vPos;
                    }
                }
            }
        }

        public void SetSpawnDirection(int nTUID, Vector3 vDir)
        {
            foreach (var spGroup in Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_listSpawnGroup)
            {
                foreach (var spUnit in spGroup.m_listSpawn)
                {
                    if (spUnit.m_nIndex == nTUID)
                    {
                        spUnit.m_vDir = vDir;
                    }
                }
            }
        }

        public void SetSpawnScale(int nTUID, float fScale)
        {
            foreach (var spGroup in Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_listSpawnGroup)
            {
                foreach (var spUnit in spGroup.m_listSpawn)
                {
                    if (spUnit.m_nIndex == nTUID)
                    {
                        spUnit.m_fScale = fScale;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first matching unit is removed. Returning right after Remove also stops the
        /// foreach from enumerating a list it has just changed, which would throw
        /// InvalidOperationException.
        /// </summary>
        public void DelSpawnUnit(int nTUID)
        {
            foreach (var spGroup in Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_listSpawnGroup)
            {

                foreach (var spUnit in spGroup.m_listSpawn)
                {
                    if (spUnit.m_nIndex == nTUID)
                    {
                        spGroup.m_listSpawn.Remove(spUnit);
                        return;
                    }
                }
            }
        }

        public void NewStageLevelInfo()
        {
            // The current level is replaced by a new, empty StageLevelInfo.
            Singleton<LevelInfoManager>.Instance.ChangeLevelInfo(new StageLevelInfo());
        }

        public void LoadStageLevelInfo(string strPathAndName)
        {
            using (var stream = System.IO.File.OpenRead(strPathAndName))
            {
                // Deserialization finishes before ChangeLevelInfo is called, so a missing file or
                // bad XML throws and leaves the current level unchanged.
                Singleton<LevelInfoManager>.Instance.ChangeLevelInfo((StageLevelInfo)new XmlSerializer(typeof(StageLevelInfo)).Deserialize(stream));
            }
        }

        // Writes the tool's XML and the game's encrypted copy, which stage data names as Info/LevelDesign/(file name).
        public void SaveStageLevelInfo(string strPath,string strName)
        {
            // The same object is read once and written to both outputs, so the XML and binary
            // files hold the same data.
            var levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
            // File.Create overwrites an existing file. The directory and name are joined with "/".
            using (var stream = System.IO.File.Create(strPath + "/" + strName))
            {
                new XmlSerializer(typeof(StageLevelInfo)).Serialize(stream, levelInfo);
            }
            // The ".bytes" suffix is added to the full name: "Stage01.xml" is written as
            // "Stage01.xml.bytes" under MAP_INFO_BINARY_DIRECTORY.
            SerializerLib.SaveToBinary("Assets" + ToolDefine.MAP_INFO_BINARY_DIRECTORY + strName + ".bytes", levelInfo, true);
        }
    }
}
