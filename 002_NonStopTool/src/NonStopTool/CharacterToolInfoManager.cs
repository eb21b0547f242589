/*
 * Owns the tool's editable model info and swaps the character shown in the scene. Loading destroys
 * the previous instance held in the static CharacterPrefabInfo slots, instantiates the prefab
 * under the parent object and loads its info file. It then hands that same info object to a new
 * CharacterToolUnit, so later saves write whatever edits were made through the unit.
 */
using UnityEngine;
using nonstopCommon;

namespace NonStopTool
{
    public class CharacterToolInfoManager : CharacterModelInfo
    {
        GameObject m_objParent;
        
        public CharacterInfoForTool m_ClientCharacterForTool;

        public CharacterToolAnimationEventListInfo m_AnimationEventListInfo;
        
        /// <summary>
        /// The constructor already calls Init. Each further Init call replaces the event list info
        /// and the character info object with new ones.
        /// </summary>
        public CharacterToolInfoManager(GameObject obj)
        {
            m_objParent = obj;
            Init();
        }

        public void Init()
        {
            m_AnimationEventListInfo = new CharacterToolAnimationEventListInfo();
            m_AnimationEventListInfo.InfoLoad();
            m_ClientCharacterForTool = new CharacterInfoForTool();
        }

        public void OnUpdate()
        {
        }

        public bool LoadCharacter(string strModelName)
        {
            if (CharacterPrefabInfo.m_Character != null)
            {
                GameObject.Destroy(CharacterPrefabInfo.m_Character);
            }
            // The previous instance is destroyed before the prefab lookup, so a failed lookup
            // leaves no character and returns false.
            CharacterPrefabInfo.m_Character = null;

            GameObject objCharacterModel = ToolResourceManager.Instance.GetUnitPrefab(strModelName);
            if( objCharacterModel == null )
            {
                return false;
            }

            CharacterPrefabInfo.m_Character = GameObject.Instantiate(objCharacterModel) as GameObject;
            CharacterPrefabInfo.m_Character.transform.parent = m_objParent.transform;

            CharacterPrefabInfo.m_strCharacterName = strModelName;
            var anim = CharacterPrefabInfo.m_Character.GetComponent<Animator>();
            // AlwaysAnimate keeps the Animator updating even when the model is off screen.
            anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            
            // This has to run before SetInfo below, because it clears and refills the info object
            // the unit is given.
            CharacterToolInfoLoadSave.LoadInfo(strModelName, m_ClientCharacterForTool, anim);

            CharacterPrefabInfo.m_Character.transform.position = Vector3.zero;
            CharacterPrefabInfo.m_Character.transform.rotation = Quaternion.identity;
            CharacterPrefabInfo.m_CharacterToolUnit = CharacterPrefabInfo.m_Character.AddComponent<CharacterToolUnit>();
            CharacterPrefabInfo.m_CharacterToolUnit.SetInfo(m_ClientCharacterForTool);
            return true;
        }

        public void SaveCharacter()
        {
            if (CharacterPrefabInfo.m_Character == null)
            {
                return;
            }
            CharacterToolInfoLoadSave.SaveInfo(CharacterPrefabInfo.m_strCharacterName, m_ClientCharacterForTool, CharacterPrefabInfo.m_CharacterToolUnit.GetAnimator());
        }
    }
}
