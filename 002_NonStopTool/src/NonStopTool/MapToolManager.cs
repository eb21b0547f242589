/*
 * Runs the map tool scene. It subscribes to the UI's events and passes group and spawn edits on to
 * a MapToolUnitManager. The open map's scene name and level name are kept in the MapToolShareInfo
 * singleton, so they outlast reloads of the "Map Tool" scene. Start loads that map scene
 * additively and builds units from the current level info. Opening a level reads its XML first,
 * then either reloads the tool scene for a different map or rebuilds the units in place for the
 * same map. Update makes the map scene active once it has loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
namespace NonStopTool
{
    public class MapToolManager : MonoBehaviour
    {
        public ToolCamera m_ToolCamera;
        public MapToolUIManager m_ToolUIManager;
        public LevelInfoToolManager m_LevelInfoManager;
        public GameObject m_objSelectPrefabs;
        /// <summary>
        /// These unit definitions are handed to the unit manager in Start.
        /// </summary>
        public ToolObjectUnit[] m_objUnit;
        public GameObject m_GroupIndicatePrefabs;

        /// <summary>
        /// This is a plain object rather than a component, so Update drives it each frame through
        /// OnUpdate.
        /// </summary>
        private MapToolUnitManager m_UnitManager = new MapToolUnitManager();
        /// <summary>
        /// This is assigned only in Start, and only when a map scene name is stored. Update
        /// compares against it.
        /// </summary>
        private Scene m_LoadMapScene;

        // Use this for initialization
        void Start()
        {
            Time.timeScale = 1.0f;

            // UI Init already loads the file lists and opens the level list. The handlers below
            // are subscribed only after both managers are initialized.
            m_ToolUIManager.Init(this);

            m_UnitManager.Init(m_ToolCamera, m_LevelInfoManager, m_objSelectPrefabs, m_GroupIndicatePrefabs, m_objUnit);
            LinkUIEvent();

            // An empty scene name means no map is open, so only the level list is shown.
            if (UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName != string.Empty)
            {
                // An additive LoadScene finishes on a later frame. The scene fetched next is not
                // loaded yet, which is why Update, not Start, makes it active.
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName, LoadSceneMode.Additive);

                m_LoadMapScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName);

                // The level info was loaded into the singleton by OnOpenLevel before the tool
                // scene reloaded, so it is still valid here.
                m_ToolUIManager.SetLevelInfo(Singleton<LevelInfoManager>.Instance.GetLevelInfo());
                m_UnitManager.CreateUnits(Singleton<LevelInfoManager>.Instance.GetLevelInfo());
            }
        }

        private void LinkUIEvent()
        {
            m_ToolUIManager.OnNewLevel += OnNewLevel;
            m_ToolUIManager.OnOpenLevel += OnOpenLevel;
            m_ToolUIManager.OnSaveLevelInfo += OnSaveLevelInfo;
            m_ToolUIManager.OnSelectGroup += OnSelectGroup;
            m_ToolUIManager.OnAddGroup += OnAddGroup;
            m_ToolUIManager.OnDelGroup += OnDelGroup;
            m_ToolUIManager.OnAddSpawn += OnAddSpawn;
            m_ToolUIManager.OnDelSpawn += OnDelSpawn;
            m_ToolUIManager.OnEditControl += OnEditControl;
            m_ToolUIManager.OnChangeUnitScale += OnChangeUnitScale;
            m_ToolUIManager.OnTopView += OnTopView;
        }

        private void UnLinkUIEvent()
        {
            m_ToolUIManager.OnNewLevel -= OnNewLevel;
            m_ToolUIManager.OnOpenLevel -= OnOpenLevel;
            m_ToolUIManager.OnSaveLevelInfo -= OnSaveLevelInfo;
            m_ToolUIManager.OnSelectGroup -= OnSelectGroup;
            m_ToolUIManager.OnAddGroup -= OnAddGroup;
            m_ToolUIManager.OnDelGroup -= OnDelGroup;
            m_ToolUIManager.OnAddSpawn -= OnAddSpawn;
            m_ToolUIManager.OnDelSpawn -= OnDelSpawn;
            m_ToolUIManager.OnEditControl -= OnEditControl;
            m_ToolUIManager.OnChangeUnitScale -= OnChangeUnitScale;
            m_ToolUIManager.OnTopView -= OnTopView;
        }

        // Update is called once per frame
        void Update()
        {
            Singleton<CheckerKeyState>.Instance.Update();

            m_UnitManager.OnUpdate();

            // Each frame this waits until the map scene is loaded. Once it is active, the name
            // test stops SetActiveScene from being called again.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != m_LoadMapScene.name && m_LoadMapScene.isLoaded == true)
            {
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(m_LoadMapScene);
            }
        }

        private void OnDestroy()
        {
            UnLinkUIEvent();
        }

        /// <summary>
        /// Returns false and does nothing when the requested scene is already open. Otherwise it
        /// stores both names and requests the "Map Tool" scene through SyncLoadScene; the new
        /// instance's Start then reads the stored names.
        /// </summary>
        private bool OpenMap(string strSceneName, string strLevelName)
        {
            if (UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName == strSceneName)
            {
                return false;
            }

            UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName = strSceneName;
            UnitySingleton<MapToolShareInfo>.Instance.m_strLevelName = strLevelName;

            SceneManager.SyncLoadScene("Map Tool");

            return true;
        }

        private void OnOpenLevel(stFileItem fileInfo)
        {
            // Only the file name is used, so the level always comes from "Assets" +
            // LEVEL_INFO_DIRECTORY + "/" + name, whatever strFilePath says.
            m_LevelInfoManager.LoadStageLevelInfo("Assets" + ToolDefine.LEVEL_INFO_DIRECTORY + "/" + fileInfo.strFileName);

            var strSceneName = Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_strSceneName;

            // On the same map no reload happens, so the UI is refreshed here. Units are deleted
            // before being recreated so none from the previous level remain.
            if (OpenMap(strSceneName, fileInfo.strFileName) == false)
            {
                m_ToolUIManager.SetLevelInfo(Singleton<LevelInfoManager>.Instance.GetLevelInfo());
                m_UnitManager.DelUnitAll();
                m_UnitManager.CreateUnits(Singleton<LevelInfoManager>.Instance.GetLevelInfo());
            }
        }

        private void OnNewLevel(string strLevelName, string strSceneName)
        {
            // A name such as "Stage01" becomes "Stage01.xml", which matches the ".xml" filter used
            // to fill the level list.
            strLevelName += ".xml";

            m_LevelInfoManager.NewStageLevelInfo();
            var levelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
            levelInfo.m_strLevelInfoName = strLevelName;
            levelInfo.m_strSceneName = strSceneName;

            var fileInfo = new stFileItem();
            // Only strFileName is read by the save and open handlers below; this path is not used
            // by them.
            fileInfo.strFilePath = ToolDefine.LEVEL_INFO_DIRECTORY;
            fileInfo.strFileName = strLevelName;

            m_ToolUIManager.SetLevelInfo(Singleton<LevelInfoManager>.Instance.GetLevelInfo());
            // The save must come first because OnOpenLevel reads the level back from disk, and a
            // new name has no file until it is written.
            OnSaveLevelInfo(fileInfo);
            // Even on the same map the tool scene reloads, so the level list holds and selects the new file.
            UnitySingleton<MapToolShareInfo>.Instance.m_strMapSceneName = string.Empty;
            OnOpenLevel(fileInfo);
        }

        private void OnSaveLevelInfo(stFileItem fileInfo)
        {
            // Levels are always saved into the level info directory under the entry's file name.
            m_LevelInfoManager.SaveStageLevelInfo("Assets" + ToolDefine.LEVEL_INFO_DIRECTORY, fileInfo.strFileName);
        }

        private void OnSelectGroup(int nGroupIndex)
        {
            m_UnitManager.SelectGroup(nGroupIndex);
        }

        private void OnAddGroup(SpawnGroup group)
        {
            m_UnitManager.AddGroup(group);
        }

        private void OnDelGroup(int nGroupIndex)
        {
            m_UnitManager.DelGroup(nGroupIndex);
        }

        private void OnAddSpawn(Spawn addSpawn)
        {
            m_UnitManager.OnCreateUnit(addSpawn);
        }

        private void OnDelSpawn()
        {
            // No unit is passed in: the unit manager deletes whichever unit it currently has
            // selected.
            m_UnitManager.DelSelectUnit();
        }

        private void OnEditControl(EditState editState)
        {
            m_UnitManager.ChangeEditState(editState);
        }

        private void OnChangeUnitScale(float fScale)
        {
            m_UnitManager.ChangeUnitScale(fScale);
        }

        private void OnTopView()
        {
            m_ToolCamera.SetTopView();
        }
    }
}
