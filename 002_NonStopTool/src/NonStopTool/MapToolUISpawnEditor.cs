/*
 * Edits a level's spawn groups and the spawns inside them, and mirrors each change into the
 * MapToolUIManager. Groups are numbered 1 to N in list order, and each group's m_listNextIndex
 * holds indices of other groups. Deleting a group removes references to it, then shifts later
 * groups and their references down by one so numbering stays contiguous. Spawn indices encode
 * their group as group * 100 + position. Update maps W, E and R to the move, rotate and scale
 * toggles, and Delete to removing a spawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUISpawnEditor : MapToolUIBase
    {
        private StageLevelInfo       m_levelInfo;

        /// <summary>
        /// Null means no group is selected; DelGroup, SelectGroupNext, DelGroupNext and AddSpawn
        /// check this first.
        /// </summary>
        private SpawnGroup           m_selectGroup;

        public MapToolUIGroupIndexList  m_GroupIndexList;
        public MapToolUIAddSpawn        m_AddSwapwnWindow;
           
        public UIInput                  m_inputScale;      

        public ToolContolToggle[]       m_btnControlToggle;

        public override void Init(MapToolUIManager ui)
        {
            base.Init(ui);
            
            m_AddSwapwnWindow.CloseWindow();

            // The group list calls back into these five methods to add, delete or select a group,
            // and to link or unlink a next group.
            m_GroupIndexList.Init( AddGroup, DelGroup, SelectGroup, SelectGroupNext, DelGroupNext);
            m_AddSwapwnWindow.Init(AddSpawn);
        }

        void Update()
        {
            // Tool shortcuts apply only in a frame where the key state reports both a left-button
            // release and W, E or R.
            if (Singleton<CheckerKeyState>.Instance.m_MouseBtnUp == MouseButtonCode.MBC_LEFT)
            {
                if (Singleton<CheckerKeyState>.Instance.m_KeyDown == KeyCode.W)
                {
                    ChangeControlToggle(GetControlToggle(EditState.EDIT_MOVE));
                }
                else if (Singleton<CheckerKeyState>.Instance.m_KeyDown == KeyCode.E)
                {
                    ChangeControlToggle(GetControlToggle(EditState.EDIT_ROTATION));
                }
                else if (Singleton<CheckerKeyState>.Instance.m_KeyDown == KeyCode.R)
                {
                    ChangeControlToggle(GetControlToggle(EditState.EDIT_SCALE));
                }
            }
            // Delete works regardless of mouse state and hands the removal to the manager through
            // DelSpawn.
            if (Singleton<CheckerKeyState>.Instance.m_KeyDown == KeyCode.Delete)
            {
                DelSpawn();
            }
        }
                
        public void SetLevelInfo( StageLevelInfo levelInfo )
        {
            m_levelInfo = levelInfo;
            // Clearing the selection first keeps a group from the previous level from staying
            // selected.
            m_selectGroup = null;
            RefreshGroupList();
            // Group 1 is selected automatically whenever the level has at least one group.
            if (m_levelInfo.m_listSpawnGroup.Count > 0)
            {
                m_GroupIndexList.SelectItemByIndex(1);
                SelectGroup(1);
            }
        }

        public void ChangeControlToggle(ToolContolToggle change)
        {
            // Only the toggle passed in is switched on and all others off; the manager then
            // receives its edit state.
            foreach (var tggle in m_btnControlToggle)
            {
                if (tggle == change)
                {
                    tggle.ChangeToggle(true);
                }
                else
                {
                    tggle.ChangeToggle(false);
                }
            }

            m_UIManager.EditControl(change.m_EditState);
        }

        /// <summary>
        /// Returns the first toggle whose state matches, or null when none does.
        /// </summary>
        private ToolContolToggle GetControlToggle(EditState editState)
        {
            foreach (var tggle in m_btnControlToggle)
            {
                if (tggle.m_EditState == editState)
                {
                    return tggle;
                }
            }

            return null;
        }

        public void ChangeUnitScale()
        {
            m_UIManager.ChangeUnitScale(m_inputScale.value.ToFloat());
        }

        public override void OpenWindow()
        {
            base.OpenWindow();
            // Opening the window always starts in the move tool.
            ChangeControlToggle(GetControlToggle(EditState.EDIT_MOVE));
        }

        public void SetTopView()
        {
            m_UIManager.TopView();
        }

        //---------------------------------------------------------------------------------
        //              Group
        //---------------------------------------------------------------------------------

        void RefreshGroupList()
        {
            List<int> list = new List<int>();

            foreach (var group in m_levelInfo.m_listSpawnGroup)
            {
                list.Add(group.m_nIndex);
            }

            m_GroupIndexList.SetData(list);         
        }

        void AddGroup()
        {
            SpawnGroup group = new SpawnGroup();

            // The new index is count + 1, e.g. with groups 1 to 3 the new group is 4. This stays
            // unique only because DelGroup keeps the indices contiguous.
            group.m_nIndex = m_levelInfo.m_listSpawnGroup.Count + 1;
            group.m_listSpawn = new List<Spawn>();

            m_levelInfo.m_listSpawnGroup.Add(group);
            
            m_UIManager.AddGroup(group);

            RefreshGroupList();

            m_GroupIndexList.SelectItemByIndex(group.m_nIndex);
            SelectGroup(group.m_nIndex);
        }

        void DelGroup()
        {
            if ( null == m_selectGroup)
            {
                m_UIManager.OpenMessageBox("그룹을 선택을 하세요.");
                return;
            }

            // Drops the first reference to the deleted group from each group's next list. Breaking
            // right after Remove stops enumerating the list that was just modified.
            foreach( var group in m_levelInfo.m_listSpawnGroup )
            {
                foreach (var index in group.m_listNextIndex)
                {
                    if (index == m_selectGroup.m_nIndex)
                    {
                        group.m_listNextIndex.Remove(index);
                        break;
                    }
                }
            }

            // The manager is told while m_selectGroup still carries the old index.
            m_UIManager.DelGroup( m_selectGroup.m_nIndex );

            foreach (var group in m_levelInfo.m_listSpawnGroup)
            {
                if( group.m_nIndex == m_selectGroup.m_nIndex )
                {
                    m_levelInfo.m_listSpawnGroup.Remove(group);
                    break;
                }
            }

            // Closes the gap in numbering, e.g. deleting 2 from groups 1 to 4 turns 3 and 4 into 2
            // and 3. A next entry of 4 becomes 3, while an entry of 1 stays.
            foreach (var group in m_levelInfo.m_listSpawnGroup)
            {
                for (int i = 0; i < group.m_listNextIndex.Count; i++)
                {
                    if (group.m_listNextIndex[i] > m_selectGroup.m_nIndex)
                    {
                        group.m_listNextIndex[i] = group.m_listNextIndex[i] - 1;
                    }
                }

                if (group.m_nIndex > m_selectGroup.m_nIndex)
                {
                    group.m_nIndex = group.m_nIndex - 1;
                }
            }

            // The deleted group's object must not stay selected.
            m_selectGroup = null;

            RefreshGroupList();         
        }

        void SelectGroup(int nIndex)
        {
            m_UIManager.SelectGroup(nIndex);
            m_selectGroup = m_levelInfo.GetSpawnGroup(nIndex);
            m_GroupIndexList.SetGroupNextIndex(m_selectGroup);
        }

        void SelectGroupNext(int nIndex)
        {
            if ( null == m_selectGroup)
                return;

           // There is no duplicate check, so the same next index can be added twice; DelGroupNext
           // removes one copy per call.
           m_selectGroup.m_listNextIndex.Add(nIndex);
           m_GroupIndexList.SetGroupNextIndex(m_selectGroup);
        }

        void DelGroupNext(int nIndex)
        {
            if ( null == m_selectGroup)
                return;

            foreach( var index in m_selectGroup.m_listNextIndex )
            {
                if (index == nIndex)
                {
                    m_selectGroup.m_listNextIndex.Remove(index);
                    break;
                }
            }

            m_GroupIndexList.SetGroupNextIndex(m_selectGroup);
        }

        //---------------------------------------------------------------------------------
        //              SPAWN
        //---------------------------------------------------------------------------------
         
        public void OpenAddSpawn()
        {
            m_AddSwapwnWindow.OpenWindow();
        }

        void AddSpawn( Spawn addSpawn )
        {
            if ( null == m_selectGroup)
            {
               m_UIManager.OpenMessageBox("그룹을 먼저 선택하세요");
                return;
            }

            // Renumbers the existing spawns to group * 100 + position before appending. E.g. in
            // group 3 with two spawns, they become 301 and 302, and the new one becomes 303.
            for (int i = 0; i < m_selectGroup.m_listSpawn.Count; i++)
            {
                m_selectGroup.m_listSpawn[i].m_nIndex = m_selectGroup.m_nIndex * 100 + (i + 1);
            }

            addSpawn.m_nIndex =  m_selectGroup.m_nIndex * 100 + m_selectGroup.m_listSpawn.Count + 1;

            m_selectGroup.m_listSpawn.Add(addSpawn);
            
            m_UIManager.AddSpawn(addSpawn);

            // The add window closes only after a successful add; with no group selected, it stays
            // open.
            m_AddSwapwnWindow.CloseWindow();
        }

        public void DelSpawn()
        {
            m_UIManager.DelSapwn();
        }
    }
}
