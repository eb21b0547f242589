/*
 * Places spawn units and group markers for a level and turns mouse input into selection, moving
 * and rotation, writing results back through LevelInfoToolManager. Init must run first: it stores
 * the camera, level manager and prefabs, finds the "Spawn" parent object and builds the ground and
 * UI layer masks. OnUpdate is the per-frame entry point. UpdateTouch tracks the left button and,
 * on release, either selects by click or commits the drag; while the button is held,
 * UpdateEnemyTarget applies the drag. m_listAll holds every placed unit and m_listSelect the
 * selected subset.
 */
using UnityEngine;
using System.Collections.Generic;


namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 스테이지 맵에 그룹및 유닛들을 배치해서 
/// 맵 에디팅 툴이 데이터 입력을 편하게 도와준다.

public class MapToolUnitManager 
{
    private LevelInfoToolManager m_LevelInfoManager = null;

    private ToolCamera              m_getToolCamera     = null;                  ///< 툴 전용 카메라
    public GameObject               m_objToolUnit       = null;
    private GroupObject             m_selectGroup       = null;                  ///< 선택된 그룹
    public GameObject      m_GroupIndicatePrefabs;

    /// <summary>
    /// Filled in Init and passed as the layer mask to every ground raycast below.
    /// </summary>
    private int                     m_nGroundLayer;                             ///< 바닥 충돌 레이어
    private int                     m_nGameUILayer;

    private TouchState              m_TouchState        = TouchState.TS_NONE;   ///< 터치 상태값
    private EditState               m_EditState;                             ///< 편집 상태 값
    protected List<ToolObjectUnit>  m_listAll           = new List<ToolObjectUnit>();
    protected List<ToolObjectUnit>  m_listSelect        = new List<ToolObjectUnit>();   
    private List<GroupObject>       m_listGroupIndicate = new List<GroupObject>();          ///< 화면에 표시되는 그룹 리스트

    private bool                    m_bEditting         = false;        ///< 객체 편집 여부
    private Vector3                 m_vPrePosition;                     ///< 이전 위치값

    //-------------------------------------------------------------------
    protected float m_fRadiansRotY = -(Mathf.PI * 0.5f);
    
    private GameObject m_objSelectPrefabs = null;       ///< 몬스터 선택 표시 이미지
    //-------------------------------------------------------------------
    //-------------------------------------------------------------------
    public ToolObjectUnit[] m_objUnit = null;             /// 외부에서 프리팹 넣어서 초기화 함

    public void Init(ToolCamera toolCamera, LevelInfoToolManager levelInfoManger, GameObject objSelectPrefabs, GameObject objSelectGroupPrefabs, ToolObjectUnit[] units)
    {
        m_getToolCamera         = toolCamera;
        m_LevelInfoManager      = levelInfoManger;
        m_objSelectPrefabs      = objSelectPrefabs;
        m_GroupIndicatePrefabs  = objSelectGroupPrefabs;
        m_objUnit               = units;

        // Every created unit is parented under this scene object, which must exist by the time
        // Init runs.
        m_objToolUnit           = GameObject.Find("Spawn");

        // The resulting ints are used as layer masks in the raycasts below.
        BitwiseOperation.SetBitSet(ref m_nGroundLayer, LayerMask.NameToLayer("Ground Collision"));
        BitwiseOperation.SetBitSet(ref m_nGameUILayer, LayerMask.NameToLayer("UI"));
    }

    public void CreateUnits(StageLevelInfo leveInfo)
    {        
        // Markers are rebuilt from the level's spawn positions, then one unit is created for each
        // spawn in every group.
        RefreshGroupList(leveInfo);
        
        foreach(SpawnGroup group in leveInfo.m_listSpawnGroup)
        {
            foreach(Spawn spawn in group.m_listSpawn)
            {
                CreateUnit(spawn);
            }
        }
    }

    //----------------------------------------------------------------------
    //  스폰데이터에 따라서 유닛을 생성한다.
    //---------------------------------------------------------------------
    public void OnCreateUnit(Spawn spawnData)
    {
        // New units are placed at the selected group's marker, so nothing is created until a group
        // is selected.
        if(m_selectGroup == null)
        {
            // 그룹을 먼저 생성해 주세요.
            return;
        }

        spawnData.m_vPos = m_selectGroup.transform.position;
        CreateUnit(spawnData);                
    }


    private ToolObjectUnit CreateUnit(Spawn spawnData)
    {      
        RaycastHit hit;
        // Snaps to the ground by casting down from 1000 units above over 3000 units, which finds
        // ground from 1000 above down to 2000 below the spawn point; on a miss the given y is
        // kept.
        if(Physics.Raycast(spawnData.m_vPos + (Vector3.up * 1000.0f), Vector3.down, out hit, 3000.0f, m_nGroundLayer ))
        {
            spawnData.m_vPos.y = hit.point.y;
        }

        // 선택된 그룹의 중앙에 오브젝트 생성
        Transform transUnit = GameObject.Instantiate(m_objUnit[spawnData.m_nUnitIndex-1].transform) as Transform;
        GlobalFuntion.ResetShader(transUnit);
        transUnit.position      = spawnData.m_vPos;
        // LookRotation turns the stored direction into the facing; Vector3.forward gives the
        // default rotation.
        transUnit.rotation      = Quaternion.LookRotation(spawnData.m_vDir);
        transUnit.localScale    = new Vector3(spawnData.m_fScale, spawnData.m_fScale, spawnData.m_fScale);
        transUnit.parent        = m_objToolUnit.transform;

        
        
        
        ToolObjectUnit toolData = null;
        toolData                = transUnit.gameObject.GetComponent<ToolObjectUnit>();
        // The spawn's own index becomes the TUID, the key that GetUnit, DelUnit and the level
        // manager calls use.
        toolData.m_TUID         = spawnData.m_nIndex;
        toolData.SetText(spawnData.m_nUnitIndex.ToString());    
        // Each unit gets its own selection marker, placed as a child at the unit's origin.
        toolData.m_objSelect    = GameObject.Instantiate(m_objSelectPrefabs) as GameObject;
        toolData.m_objSelect.transform.parent       = transUnit;
        toolData.m_objSelect.transform.localPosition= Vector3.zero;
        //-------------------------------------------------------------
        
        m_listAll.Add(toolData);

        // A newly created unit becomes the only selected unit.
        AllUnSelectUnit();
        SelectUnit(toolData);

        return toolData;
    }

    /// <summary>
    /// Returns the first unit with this TUID, or null if none has it.
    /// </summary>
    public ToolObjectUnit GetUnit(int nTUID)
    {
        foreach (ToolObjectUnit objUnit in m_listAll)
        {
            if (objUnit.m_TUID == nTUID)
                return objUnit;
        }
        return null;        
    }

    /// <summary>
    /// Clears the list and hides the marker on every placed unit, not only on the ones that were
    /// listed.
    /// </summary>
    public void AllUnSelectUnit()
    {
        m_listSelect.Clear();
        foreach (ToolObjectUnit objUnit in m_listAll)
        {
            objUnit.SetSelect(false);
        }
    }

    public void DelSelectUnit()
    {
        // Each selected unit is removed both from the scene and from the level data by its TUID.
        foreach(ToolObjectUnit toolObj in m_listSelect)
        {
            DelUnit(toolObj.m_TUID);
            m_LevelInfoManager.DelSpawnUnit(toolObj.m_TUID);            
        }
        m_listSelect.Clear();
    }

    public void DelUnit(int nTUID)
    {
        // Returns right after Remove so the list is never enumerated after it changes; only the
        // first unit with the TUID is removed.
        foreach (ToolObjectUnit objUnit in m_listAll)
        {
            if (objUnit.m_TUID == nTUID)
            {
                m_listAll.Remove(objUnit);
                GameObject.Destroy(objUnit.gameObject);                
                return;
            }
        }
    }

    /// <summary>
    /// Destroys every unit and empties both lists; group markers are left in place.
    /// </summary>
    public void DelUnitAll()
    {
        foreach(ToolObjectUnit toolObj in m_listAll)
        {
            GameObject.Destroy(toolObj.gameObject);
        }
        m_listAll.Clear();
        m_listSelect.Clear();
    }

    public void OnUpdate()
    {
        UpdateEnemyTarget();
        UpdateKeyDown();
    }

    /// <summary>
    /// Adds every unit with a matching TUID to the selection without clearing the current
    /// selection.
    /// </summary>
    public void SelectUnit(int nTUID)
    {
        foreach (ToolObjectUnit objUnit in m_listAll)
        {
            if (objUnit.m_TUID == nTUID)
            {
                SelectUnit(objUnit);
            }
        }
    }
    
    private void SelectUnit(ToolObjectUnit toolUnit)
    {
        m_listSelect.Add(toolUnit);
        toolUnit.SetSelect(true);
    }


    /// <summary>
    /// The marker is placed where the camera's forward ray meets the ground, or at the origin on a
    /// miss, and starts hidden at size 3 until the group is selected.
    /// </summary>
    public void AddGroup(SpawnGroup group)
    {
        RaycastHit hit;
        Ray ray         = new Ray(m_getToolCamera.GetPosition(), m_getToolCamera.GetDirection());
        Vector3 vPos    = Vector3.zero;
        if (Physics.Raycast(ray, out hit, 3000.0f, m_nGroundLayer))
        {
            vPos = hit.point;
        }

        GameObject objGroup     = GameObject.Instantiate(m_GroupIndicatePrefabs) as GameObject;
        objGroup.transform.position = vPos;

        GroupObject groupObj    = objGroup.GetComponent<GroupObject>();
        groupObj.SetSize(3.0f);
        groupObj.m_SpawnGourp   = group;
        objGroup.SetActive(false);
        m_listGroupIndicate.Add(groupObj);
    }

    public void DelGroup(int nGroupIndex)
    {
        // Removes the group's units from the scene only, since DelUnit does not touch the level
        // data, and clears the current group selection.
        AllUnSelectUnit();

        foreach (GroupObject obj in m_listGroupIndicate)
        {
            if (obj.m_SpawnGourp.m_nIndex == nGroupIndex)
            {
                foreach(Spawn spawnData in obj.m_SpawnGourp.m_listSpawn)
                {
                    DelUnit(spawnData.m_nIndex);
                }

                m_selectGroup = null;
                GameObject.Destroy(obj.gameObject);
                m_listGroupIndicate.Remove(obj);
                // Breaks right after Remove so the list is not enumerated again after it changes.
                break;
            }
        }
    }

    public void SelectGroup(int nGroupIndex)
    {
        // Selection is cleared first, so switching groups does not carry over units from the
        // previous group.
        AllUnSelectUnit();
        
        foreach(GroupObject obj in m_listGroupIndicate)
        {
            if(obj.m_SpawnGourp.m_nIndex == nGroupIndex)
            {            
                // Only the matching marker is shown and becomes m_selectGroup; all of its units
                // are selected, and the camera moves to it.
                m_selectGroup = obj;
                obj.gameObject.SetActive(true);
                foreach(Spawn spawnData in obj.m_SpawnGourp.m_listSpawn)
                {
                    SelectUnit(spawnData.m_nIndex);
                }
                m_getToolCamera.SetCameraPosition(obj.transform.position, 0.0f);
            }
            else
            {
                obj.gameObject.SetActive(false);
            }
        }
    }
    
    
    private void RefreshGroupList(StageLevelInfo levelInfo)
    {
        // Old markers are destroyed first so loading a level does not stack markers from the
        // previous one.
        foreach (GroupObject obj in m_listGroupIndicate)
        {
            GameObject.Destroy(obj.gameObject);
        }
        m_listGroupIndicate.Clear();
        
        foreach(SpawnGroup group in levelInfo.m_listSpawnGroup)
        {
            // The marker is centred on the mean spawn position and sized at three times the
            // farthest spawn's distance, but never below 3. E.g. spawns at x=0 and x=4 give center
            // x=2, farthest distance 2, size 6; a single spawn gives distance 0, so size 3.
            Vector3 vCenter = Vector3.zero;
            foreach(Spawn spawnData in group.m_listSpawn)
            {
                vCenter += spawnData.m_vPos;            
            }
            vCenter /= group.m_listSpawn.Count;

            float fMax = float.MinValue;
            foreach(Spawn spawnData in group.m_listSpawn)
            {
                float fResult = Vector3.Distance(vCenter, spawnData.m_vPos);
                if (fResult > fMax)
                    fMax = fResult;
            }
            fMax *= 3;
            if (fMax < 3)
                fMax = 3;

            GameObject objGroup             = GameObject.Instantiate(m_GroupIndicatePrefabs) as GameObject;
            objGroup.transform.position     = vCenter;
            GroupObject groupObj            = objGroup.GetComponent<GroupObject>();
            groupObj.SetSize(fMax);
            groupObj.m_SpawnGourp           = group;            
            // Markers stay hidden until SelectGroup shows one.
            objGroup.SetActive(false);
            m_listGroupIndicate.Add(groupObj);

        }    
    }

    /// <summary>
    /// Applies the same center and size rule as RefreshGroupList to one existing marker in place.
    /// </summary>
    private void RefreshGroup(GroupObject group)
    {
        SpawnGroup spawnGroup   = group.m_SpawnGourp;
        Vector3 vCenter         = Vector3.zero;
        foreach (Spawn spawnData in spawnGroup.m_listSpawn)
        {
            vCenter += spawnData.m_vPos;
        }
        vCenter     /= spawnGroup.m_listSpawn.Count;

        float fMax  = float.MinValue;
        foreach (Spawn spawnData in spawnGroup.m_listSpawn)
        {
            float fResult = Vector3.Distance(vCenter, spawnData.m_vPos);
            if (fResult > fMax)
                fMax = fResult;
        }
        fMax *= 3;
        if (fMax < 3)
            fMax = 3;

        group.transform.position = vCenter;
        group.SetSize(fMax);
    }

    
    // 유닛이 바뀔때 부모인 그룹도 업데이트 해 준다.
    private void UpdateGroup(int nTUID)
    {        
        // Refreshes the first marker whose group has a spawn with this TUID, recomputing it from
        // the group's Spawn positions rather than from the unit objects.
        foreach (GroupObject group in m_listGroupIndicate)
        {   
            foreach (Spawn spawnData in group.m_SpawnGourp.m_listSpawn)
            {
                if (spawnData.m_nIndex == nTUID)
                {
                    RefreshGroup(group);
                    return;
                }                
            }
        }
    }

    private void UpdateEnemyTarget()
    {
        RaycastHit hit;
        // A hit on the UI layer under the cursor skips the whole frame's editing, so clicks on
        // tool windows don't select or move units.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 3000.0f, m_nGameUILayer))
        {
            return;
        }

        
        Vector2 vTouchPosition = Vector2.zero;
        if (UpdateTouch(ref vTouchPosition) == false)
            return;

        // Move drag: the ground point under the cursor is compared with the previous one, and the
        // flat difference is added to each selected unit before it is re-snapped to the ground.
        if (m_EditState == EditState.EDIT_MOVE && m_TouchState == TouchState.TS_DOWN)
        {
            RaycastHit hit1;
            Ray ray1 = Camera.main.ScreenPointToRay(vTouchPosition);
            if (Physics.Raycast(ray1, out hit1, 3000.0f, m_nGroundLayer))
            {
                Vector3 vMove = hit1.point - m_vPrePosition;
                // y is zeroed so the offset is horizontal; the height comes from the ground snap
                // below.
                vMove.y = 0;
                foreach (ToolObjectUnit toolObj in m_listSelect)
                {
                    Vector3 vDestin = toolObj.GetPosition() + vMove;



                    RaycastHit hit2;
                    if (Physics.Raycast(vDestin + (Vector3.up * 1000.0f), Vector3.down, out hit2, 3000.0f, m_nGroundLayer))
                    {
                        vDestin.y = hit2.point.y;
                    }
                    toolObj.SetPosition(vDestin);
                }
                // Storing this hit means each frame moves units only by how far the cursor moved
                // since the previous frame.
                m_vPrePosition = hit1.point;

                if (vMove != Vector3.zero)
                {
                    // Any nonzero movement marks the drag as an edit, so the release commits
                    // positions instead of counting as a click.
                    m_bEditting = true;
                }
            }
        }
        else if (m_EditState == EditState.EDIT_ROTATION && m_TouchState == TouchState.TS_DOWN)
        {
            float fMouseX = Input.GetAxis("Mouse X");
            if (fMouseX == 0)
                return;

            // Turns at 150 degrees per unit of Mouse X per second: fMouseX 0.5 at deltaTime 0.02
            // subtracts 1.5 degrees, about 0.026 rad.
            m_fRadiansRotY -= (Mathf.Deg2Rad * ((fMouseX) * Time.deltaTime * 150));

            Matrix4x4 mtr = TelrariaMatrix.SetRotationMatrix(new Vector3(0, m_fRadiansRotY, 0));
            // The -X axis rotated by the yaw becomes the facing; every selected unit gets this
            // same absolute direction, not a turn relative to its own.
            Vector3 vDir = mtr.MultiplyVector(new Vector3(-1, 0, 0));

            foreach (ToolObjectUnit toolObj in m_listSelect)
            {
                toolObj.SetDirection(vDir);
            }
        }
    }

    //---------------------------------------------------------------
    //  터치 기능 관련
    private bool UpdateTouch(ref Vector2 vTouchPosition)
    {
        // While left Alt is held, editing is off and the touch state is not updated.
        if (CheckerKeyState.Instance.m_LeftAltKeyDown) return false;
        
        // oldState lets the code below spot the down-to-up transition and the first frame of a
        // press.
        TouchState oldState = m_TouchState;

        if (CheckerKeyState.Instance.m_MouseBtnDown == MouseButtonCode.MBC_LEFT)
        {
            m_TouchState = TouchState.TS_DOWN;
        }

        // Up is checked after down, so if both report the left button in one frame the state ends
        // as TS_UP.
        if (CheckerKeyState.Instance.m_MouseBtnUp == MouseButtonCode.MBC_LEFT)
        {
            m_TouchState = TouchState.TS_UP;
        }

        vTouchPosition = Input.mousePosition;                           // 터치 포지션

        if (m_EditState == EditState.EDIT_MOVE)
        {
            // Returning false stops UpdateEnemyTarget from applying any move while the button is
            // not held.
            if (m_TouchState == TouchState.TS_UP || m_TouchState == TouchState.TS_NONE)
            {
                if (oldState == TouchState.TS_DOWN && m_TouchState == TouchState.TS_UP)
                {
                    // A release without movement counts as a click; after a real drag, the new
                    // positions are committed.
                    if (m_bEditting == false)
                        OnClick(vTouchPosition);
                    else
                        UpdateUnitPosition();
                }
                
                m_bEditting = false;
                return false;
            }

            // On the first pressed frame, the ground point under the cursor becomes the drag
            // start, so the first move is measured from here.
            if (oldState != TouchState.TS_DOWN)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(vTouchPosition);
                if (Physics.Raycast(ray, out hit, 3000.0f, m_nGroundLayer))
                {
                    m_vPrePosition = hit.point;                                
                }
            }
        }
        else if(m_EditState == EditState.EDIT_ROTATION)
        {
            if (m_TouchState == TouchState.TS_UP || m_TouchState == TouchState.TS_NONE)
            {
                if (oldState == TouchState.TS_DOWN && m_TouchState == TouchState.TS_UP)
                {   
                    // Releasing after a rotation drag writes the new directions into the level
                    // data.
                    UpdateUnitDirection();
                }

                m_bEditting = false;
                return false;
            }
        }
        return true;
    }

    private void OnClick(Vector2 vTouchPosition)
    {
        AllUnSelectUnit();

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(vTouchPosition);
        // No layer mask is passed, so whatever collider is hit decides the selection: that unit
        // alone, or nothing if the hit object has no ToolObjectUnit.
        if (Physics.Raycast(ray, out hit, 3000.0f))
        {            
            ToolObjectUnit taragt = hit.transform.gameObject.GetComponent<ToolObjectUnit>();
            if(taragt != null)
            {
                SelectUnit(taragt);                
            }
        }
    }

    /// <summary>
    /// For each selected unit, the new position is written to the level data and its group marker
    /// is then refitted.
    /// </summary>
    private void UpdateUnitPosition()
    {
        foreach (ToolObjectUnit toolObj in m_listSelect)
        {
            m_LevelInfoManager.SetSpawnPosition(toolObj.m_TUID, toolObj.GetPosition());
            
            UpdateGroup(toolObj.m_TUID);
        }
    }

    private void UpdateUnitDirection()
    {
        foreach (ToolObjectUnit toolObj in m_listSelect)
        {
            m_LevelInfoManager.SetSpawnDirection(toolObj.m_TUID, toolObj.GetDirection());
        }
    }


    public void ChangeEditState(EditState editState)
    {
        m_EditState = editState;
    }

    /// <summary>
    /// The scale is applied both to the scene object and to the level data for every selected unit.
    /// </summary>
    public void ChangeUnitScale(float fScale)
    {
        foreach(ToolObjectUnit unit in m_listSelect)
        {
            unit.SetScale(fScale);
            m_LevelInfoManager.SetSpawnScale(unit.m_TUID, fScale);
        }
    }

    private void UpdateKeyDown()
    {
        // 선택 유닛으로 카메라 이동
        if (CheckerKeyState.Instance.m_KeyDown == KeyCode.Z && m_listSelect.Count == 1)
        {
            m_getToolCamera.SetCameraPosition(m_listSelect[0].GetPosition(), 5.0f);
        }
    }

}

}//NonStopTool
