/*
 * Pools clone units. Preloading creates or deletes pools to match the count
 * ReadyCreatablePreResource reports. Clones handed out are set up from the clone's unit data and
 * can be tied to a master unit whose data and abilities they take on.
 */
using UnityEngine;

public class UnitClonePoolGroup : UnitPoolGroup
{
    public UnitClonePoolGroup()
    {

    }

    public CloneOneSelf AddCloneUnitResource(int nIndex, Vector3 vPos, Vector3 vDir, Unit masterUnit)
    {
        CloneOneSelf cloneUnit = AddUnitResource(nIndex, UNIT_TYPE.UT_CLONEONESELF) as CloneOneSelf;

        SetMonsterUnitInfo(cloneUnit, vPos, vDir, masterUnit);

        return cloneUnit;
    }

    public void CreateCloneUnitPreResource(int nIndex)
    {
        int nCreatable = ReadyCreatablePreResource();

        // The unit data is fetched once and reused by later calls and by SetMonsterUnitInfo.
        if (m_UnitData == null)
        {
            m_UnitData = GetUnitData(nIndex, UNIT_TYPE.UT_CLONEONESELF);
        }

        for (int i = 0; i < nCreatable; ++i)
        {
            UnitPool pool = base.CreateUnitResourcePool(UNIT_TYPE.UT_CLONEONESELF, m_UnitData.m_strPrefab) as UnitPool;

            if (pool == null) continue;

            // Preloaded clones are set up at the origin facing forward with no master before they
            // go to the unused list.
            SetMonsterUnitInfo(pool.GetUnit() as CloneOneSelf, Vector3.zero, Vector3.forward);

            // 해당 리스트에 몬스터가 존재하지 않으면 set에 몬스터를 채운다
            PushUnuseResource(pool);
        }

        // A negative count deletes pools instead: -2 runs this loop for i = -2 and -1, deleting
        // two.
        for (int i = nCreatable; i < 0; ++i)
        {
            DeleteResourcePool();
        }

        m_bPreLoadDone = true;
    }

    private void SetMonsterUnitInfo(CloneOneSelf clone, Vector3 vPos, Vector3 vDir, Unit masterUnit = null)
    {
        CloneOneSelfUnitInfo cloneUnitInfo = clone.GetUnitInfo() as CloneOneSelfUnitInfo;

        // An existing info object on the clone is reused; only a clone without one gets a new info
        // built from the prefab's model info.
        if (cloneUnitInfo == null)
        {
            CharacterModelInfo modelInfo = m_getModelInfoManager.GetClientCharacter(m_UnitData.m_strPrefab);
            cloneUnitInfo = new CloneOneSelfUnitInfo();
            cloneUnitInfo.SetModelInfo(modelInfo);
        }

        if(masterUnit != null)
        {
            cloneUnitInfo.SetInfo(m_UnitData, masterUnit.GetUnitInfo().GetUnitData());
            cloneUnitInfo.SetAbilityInfo(masterUnit.GetUnitInfo());
        }
        else
        {
            cloneUnitInfo.SetInfo(m_UnitData, m_UnitData);
        }

        clone.InitMoveData(vPos, vDir);
        clone.SetUnitInfo(cloneUnitInfo);
        clone.SetMasterUnit(masterUnit);
        clone.m_bActive = true;

        //  현재 Clone 인식이 되질 않아. 예외처리 진행.
        NGUITools.SetChildLayer(clone.transform, LayerMask.NameToLayer("Enemy"));
    }    
}
