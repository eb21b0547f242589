/*
 * Lazily created singleton that forwards unit, effect and audio lookups to the game's
 * ResourceManager.
 */
using UnityEngine;

namespace NonStopTool
{
    public class ToolResourceManager
    {
        static ToolResourceManager _Instance    = null;


        ResourceManager         m_ResourceManager;

        public ToolResourceManager()
        {
            // The ResourceManager instance is captured once, on the first Instance access, and
            // reused for every later call.
            m_ResourceManager       = UnitySingleton<ResourceManager>.Instance;
        }

        public static ToolResourceManager Instance
        {
            get
            {
                // Created on first use and never reset.
                if(_Instance == null)
                    _Instance       = new ToolResourceManager();

                return _Instance;
            }
        }


        public GameObject GetUnitPrefab(string strFileName)
        {
            return m_ResourceManager.GetUnitPrefab(strFileName);
        }


        public GameResource<GameObject> GetUnitPrefabResource()
        {
            return m_ResourceManager.m_UnitPrefabResource;
        }

        public GameResource<GameObject> GetEffectPrefabResouce()
        {
            return m_ResourceManager.m_EffectResource;
        }
        public GameResource<AudioClip> GetAudioPrefabResource()
        {
            return m_ResourceManager.m_AudioResource;
        }

        public GameObject GetEffectPrefab(string strEffectName)
        {
            return m_ResourceManager.GetEffectPrefab(strEffectName);
        }
    }
}
