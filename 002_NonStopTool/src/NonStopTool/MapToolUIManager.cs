/*
 * Central point for the map tool's UI panels. It initializes each panel with a reference back to
 * itself and fills the level, map and BGM lists from disk. Panel requests arrive through its
 * public methods, each of which raises one event that MapToolManager handles. Every event is
 * invoked directly, so a handler must be subscribed before any panel calls in, otherwise a
 * NullReferenceException is thrown; MapToolManager subscribes in LinkUIEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NonStopTool{
    public class MapToolUIManager : MonoBehaviour
    {
        public MapToolUILevelList m_LevelList;
        public MapToolUIMapLevelInfo m_LevelInfo;
        public MapToolUISpawnEditor m_SpawnEditor;
        public MapToolUIOption m_Option;
        public MapToolUIMessage m_MessageBox;

        public event NonStopEventListenerStringStringParam OnNewLevel;
        public event NonStopEventListenerFileInfo OnOpenLevel;
        public event NonStopEventListenerFileInfo OnSaveLevelInfo;
        public event NonStopEventListenerIntParam OnSelectGroup;
        public event NonStopEventListenerSpawnGroupParam OnAddGroup;
        public event NonStopEventListenerIntParam OnDelGroup;
        public event NonStopEventListenerSapwnParam OnAddSpawn;
        public event NonStopEventListener OnDelSpawn;
        public event NonStopEventListenerEditControlParam OnEditControl;
        public event NonStopEventListenerfloatParam OnChangeUnitScale;
        public event NonStopEventListener OnTopView;

        /// <summary>
        /// Each list has its own FileTool because a FileTool adds every scan to the same list, so
        /// sharing one would mix levels, maps and sounds.
        /// </summary>
        private FileTool m_LevelFileList = new FileTool();
        private FileTool m_MapFileList = new FileTool();
        private FileTool m_SoundBGMFileList = new FileTool();

        /// <summary>
        /// Panels are initialized before windows are set and lists are filled, so they exist when
        /// those steps reach them.
        /// </summary>
        public void Init(MapToolManager tool)
        {
            m_LevelList.Init(this);
            m_LevelInfo.Init(this);
            m_SpawnEditor.Init(this);
            m_Option.Init(this, tool);
            m_MessageBox.Init(this);
            InitWindow();
            LoadFileList();
        }

        public void InitWindow()
        {
            // Only the level list starts open; the info and spawn editor panels open once a level
            // is set.
            m_LevelList.OpenWindow();
            m_LevelInfo.CloseWindow();
            m_SpawnEditor.CloseWindow();
            m_Option.CloseWindow();
            m_MessageBox.CloseWindow();
        }

        private void LoadFileList()
        {
            // Levels are the top-level ".xml" files under "Assets". Maps are ".unity" files
            // searched with subfolders and no prefix. BGM takes a comma-separated extension list.
            m_LevelFileList.StartAddFileList(ToolDefine.LEVEL_INFO_DIRECTORY, ".xml", "Assets", false);
            m_MapFileList.StartAddFileList(ToolDefine.MAP_INFO_DIRECTORY, ".unity", string.Empty, true);
            m_SoundBGMFileList.StartAddFileList(ToolDefine.SOUND_BGM_DIRECTORY, "ogg, mp3, wav", string.Empty, false);

            // The panels receive the FileTools' own lists, not copies.
            m_LevelList.SetMapList(m_LevelFileList.GetList(), m_MapFileList.GetList());
            m_LevelInfo.SetSoundBGMList(m_SoundBGMFileList.GetList());
        }

        void Update()
        {

        }

        /// <summary>
        /// Setting a level also opens the info and spawn editor panels, so any call to this shows
        /// them.
        /// </summary>
        public void SetLevelInfo(StageLevelInfo levelInfo)
        {
            m_LevelList.SetLevelInfo(levelInfo);
            m_LevelInfo.OpenWindow();
            m_LevelInfo.SetLevelInfo(levelInfo);
            m_SpawnEditor.OpenWindow();
            m_SpawnEditor.SetLevelInfo(levelInfo);
        }

        public void NewLevel(string str1, string str2)
        {
            // MapToolManager handles this as (level name, scene name) and appends ".xml" to the
            // level name itself.
            OnNewLevel(str1, str2);
        }

        public void OpenMap(stFileItem fileInfo)
        {
            // Raises the open-level event; the handler decides whether a different map scene must
            // be loaded.
            OnOpenLevel(fileInfo);
        }

        public void SaveLevelInfo(stFileItem fileInfo)
        {
            OnSaveLevelInfo(fileInfo);
        }

        public void DelSector()
        {

        }

        public void SelectGroup(int nGroupIndex)
        {
            OnSelectGroup(nGroupIndex);
        }

        public void AddGroup(SpawnGroup group)
        {
            OnAddGroup(group);
        }

        public void DelGroup(int nGroupIndex)
        {
            OnDelGroup(nGroupIndex);
        }

        public void AddSpawn(Spawn addSpawn)
        {
            OnAddSpawn(addSpawn);
        }

        public void DelSapwn()
        {
            OnDelSpawn();
        }

        public void EditControl(EditState editState)
        {
            OnEditControl(editState);
        }

        public void ChangeUnitScale(float fScale)
        {
            OnChangeUnitScale(fScale);
        }

        public void TopView()
        {
            OnTopView();
        }

        public void OpenOption()
        {
            m_Option.OpenWindow();
        }

        public void OpenMessageBox(string strDecription)
        {
            m_MessageBox.ShowMessageBox(strDecription);
        }
    }
}
